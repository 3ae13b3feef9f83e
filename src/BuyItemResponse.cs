/*
 * Holds the fields of a NetResponse for buying an item: prices, points, repeat and order limits,
 * granted cards, characters and skills, and a start and end time.
 */
using System.Collections.Generic;

public class BuyItemResponse : NetResponse
  {
    public int item_id;
    public int re_buy_price;
    public int next_price;
    public int next_pt;
    public int next_repeat_cnt;
    public int max_order_number;
    public int max_sale_pt;
    /// <summary>
    /// These lists start out empty rather than null when the response is constructed.
    /// </summary>
    public List<MBInfoCard> m_cards = new List<MBInfoCard>();
    public List<MBInfoCharacterData> m_chars = new List<MBInfoCharacterData>();
    public List<FMNationSkillServerData> m_skills = new List<FMNationSkillServerData>();
    public double starttime;
    public double endtime;
  }
