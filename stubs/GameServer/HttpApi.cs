// Stand-in for the game's servers: the HTTP API. Every request is one JSON object posted to one
// URL ({"api":..,"uid":..,"reqdata":{..}}); this dispatches on "api" and answers
// {"retcode":1,"api":..,"uid":..,"retmsg":"ok","retdata":{..}} with the fields that the client's
// parser for that api reads, taken from (and, where the request plainly says so, changing) the
// one user's State. Store receipts are refused: billing answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.State;

namespace GameServer
{
	/// <summary>A refusal: the reply carries this retcode instead of 1.</summary>
	public sealed class ApiError : Exception
	{
		public readonly int Code;
		public ApiError(int code, string msg = "error") : base(msg) { Code = code; }
	}

	public sealed class HttpApi
	{
		// Retcodes the client knows (MBNetworkHTTP.PurchaseAndInventory.cs, MBNetworkHTTP.ResponsesAndEvents.cs, SaleFriendsPopup, SaleNationSkillPopup).
		const int ERR_IAP_RECEIPT = 1310;   // in-app receipt refused (unpaid)
		const int ERR_NO_STAR_EVENT = 1062; // no star point event
		const int ERR_STAR_ALREADY = 1064;  // star point step already received
		const int ERR_NO_COMEBACK = 1057;   // no comeback event
		const int ERR_CHAR_NOT_OWNED = 1023, ERR_CHAR_IN_USE = 1052, ERR_CHAR_LOCKED = 1053; // character sale
		const int ERR_SKILL_NOT_OWNED = 1231, ERR_SKILL_IN_USE = 1232; // nation skill sale (MTOS_ERRORCODE_*)
		// Refusals the client has no text of its own for (a plain error popup with the code; 1001 and 1002 have texts of
		// other meanings).
		const int ERR_BAD_REQUEST = 1000;   // a request the stand-in cannot read
		const int ERR_NOT_ENOUGH = 1003;    // not enough money or material
		const int ERR_NOT_FOUND = 1004;     // no such item
		const int ERR_ALREADY = 1005;       // already owned or received
		const int ERR_NOT_NOW = 1006;       // not possible now: not done yet, at its top level, used up

		sealed class Ctx
		{
			public State S;
			public JsonObject Req;
			public JsonObject User => S.User;
			public int I(string k) => Int(Req[k]);
			public long L(string k) => Long(Req[k]);
			public string Str(string k) => State.Str(Req, k, "");
			public IEnumerable<long> Ids(string k) => Req[k] is JsonArray a ? a.Select(n => Long(n)) : Req[k] != null ? new[] { L(k) } : new long[0];
		}

		readonly State m_state;
		readonly Server m_server;
		readonly Dictionary<string, Func<Ctx, JsonObject>> m_apis = new Dictionary<string, Func<Ctx, JsonObject>>();

		public HttpApi(State state, Server server)
		{
			m_state = state;
			m_server = server;
			MapSession();
			MapUser();
			MapDesignAndShop();
			MapCards();
			MapCharactersAndDice();
			MapNationItems();
			MapMailAndMessages();
			MapFriends();
			MapMissionsAndEvents();
		}

		/// <summary>Answers one request body; never throws (a malformed body gets an error retcode).</summary>
		public string Handle(string body)
		{
			JsonObject req = null;
			try { req = JsonNode.Parse(body) as JsonObject; } catch (Exception) { }
			string api = req == null ? "HTTP" : State.Str(req, "api", "HTTP");
			int retcode = 1;
			string retmsg = "ok";
			JsonNode retdata;
			string uid;
			lock (m_state.Lock)
			{
				uid = req == null ? m_state.Uid : State.Str(req, "uid", m_state.Uid);
				if (uid == "null" || uid == "") uid = m_state.Uid;
				// A refused request leaves the state as it was.
				var before = (JsonObject)m_state.Root.DeepClone();
				try
				{
					if (req == null) throw new ApiError(ERR_BAD_REQUEST, "bad request");
					var ctx = new Ctx { S = m_state, Req = req["reqdata"] as JsonObject ?? new JsonObject() };
					retdata = m_apis.TryGetValue(api, out var f) ? f(ctx) : new JsonObject();
				}
				catch (ApiError e)
				{
					m_state.Root = before;
					retcode = e.Code;
					retmsg = e.Message;
					retdata = new JsonObject();
				}
				catch (Exception e)
				{
					// A request this stand-in cannot read (or state it cannot use): a plain error popup on the client.
					Console.Error.WriteLine("http: {0}: {1}", api, e.Message);
					m_state.Root = before;
					retcode = ERR_BAD_REQUEST;
					retmsg = "bad request";
					retdata = new JsonObject();
				}
			}
			var reply = new JsonObject { ["retcode"] = retcode, ["api"] = api, ["uid"] = uid, ["retmsg"] = retmsg, ["retdata"] = retdata ?? new JsonArray() };
			return reply.ToJsonString();
		}

		void Map(string api, Func<Ctx, JsonObject> f) { m_apis[api] = f; }
		void Map(string[] apis, Func<Ctx, JsonObject> f) { foreach (var a in apis) m_apis[a] = f; }

		static JsonObject Empty(Ctx c) => new JsonObject();

		/// <summary>A copy of the listed user/state fields (nodes are never shared between state and reply).</summary>
		static JsonObject Pick(JsonObject from, params string[] keys)
		{
			var o = new JsonObject();
			foreach (var k in keys) if (from[k] != null) o[k] = Clone(from[k]);
			return o;
		}

		static JsonObject Copy(JsonObject o) => (JsonObject)Clone(o);

		JsonObject TcpServerInfo() => new JsonObject
		{
			["server_domain"] = "127.0.0.1", ["server_port"] = m_server.TcpPort, ["server_name"] = "local"
		};

		static void Must(bool ok, int code = ERR_NOT_ENOUGH) { if (!ok) throw new ApiError(code); }

		// ------------------------------------------------------------------ session
		void MapSession()
		{
			Map("FuncSNSLogin", c =>
			{
				var r = Copy(Obj(c.S.Root, "login"));
				r["uid"] = c.S.Uid;
				r["sessionkey"] = State.Str(c.S.Root, "sessionkey", "local-session");
				r["tcp_server_info"] = TcpServerInfo();
				if (r["tcp_type"] == null) r["tcp_type"] = 0;
				r["freecardpack_info"] = CloneAll(Arr(c.S.Root, "freecardpack_info"));
				// The achievements done and not rewarded that were not announced yet (each once).
				var announced = Arr(c.S.Root, "announced_achievements");
				var done = Arr(Obj(c.S.Root, "missions"), "achieve").OfType<JsonObject>()
					.Where(m => Int(m["count"]) >= Int(m["max_count"]) && Int(m["is_reward"]) == 0 && !announced.Any(id => Int(id) == Int(m["id"]))).Select(m => Int(m["id"])).ToList();
				foreach (int id in done) announced.Add(id);
				r["achieve_mission_ticker"] = new JsonArray(done.Select(id => (JsonNode)id).ToArray());
				return r;
			});
			// tcp_type: the state's tcp.room_server_tcp_type (0 = go on; 1 = an unfinished game; 3 = no room yet).
			Map("FuncRoomServerInfo", c => new JsonObject { ["tcp_server_info"] = TcpServerInfo(), ["tcp_type"] = Int(Obj(c.S.Root, "tcp")["room_server_tcp_type"], 0) });
			Map("FuncAppVersionCheck", c =>
			{
				var r = Copy(Obj(c.S.Root, "version"));
				r["asset_url"] = m_server.HttpUrl + "assets/";
				// A notice image given by path is served from here.
				foreach (var n in Arr(r, "notice_list").OfType<JsonObject>())
					if (!State.Str(n, "image_link", "").Contains("://")) n["image_link"] = m_server.HttpUrl + State.Str(n, "image_link", "");
				r["current_server_time"] = Now;
				return r;
			});
			Map("FuncServerTime", c => new JsonObject { ["current_server_time"] = Now });
			Map(new[] { "FuncUnRegister", "FuncUserDataReset" }, c => { c.S.Reset(); return new JsonObject(); });
			Map("FuncClientOnlineCheck", c => new JsonObject { ["gameserver_fri_accept"] = 0, ["gameserver_fri_req"] = Arr(c.S.Root, "friend_requests").Count, ["gameserver_fri_gift"] = 0 });
		}

		// ------------------------------------------------------------------ user
		void MapUser()
		{
			Map("FuncUserInfo", c => Copy(c.User));
			Map("FuncUserGameSetting", c =>
			{
				c.User["game_setting_info"] = new JsonArray(c.I("back_music"), c.I("effect_music"), c.I("language"));
				var login = Obj(c.S.Root, "login");
				login["game_setting_info"] = new JsonObject { ["pic_onoff"] = c.I("pic_onoff"), ["back_music"] = c.I("back_music") };
				c.User["push_onoff"] = c.I("push_onoff");
				return new JsonObject();
			});
			Map("FuncChangeNickname", c =>
			{
				string nick = c.Str("nickname");
				Must(nick.Length > 0, 1100);
				c.User["nickname"] = nick;
				int chosen = c.I("selected_character");
				if (chosen > 0 && c.S.Characters.Count == 0) c.S.NewCharacter(chosen)["deck"] = 1;
				return new JsonObject { ["nickname"] = nick, ["character_list"] = CloneAll(c.S.Characters) };
			});
			Map("FuncChangeNickNameByItem", c =>
			{
				var rule = Obj(c.S.Rules, "nickname_change");
				int priceType = Int(rule["price_type"], 2), price = Int(rule["price"]);
				bool free = Int(c.User["nickname_changes"]) == 0;
				if (c.Str("type") == "CHANGE_NICK")
				{
					string nick = c.Str("new_nick");
					Must(nick.Length > 0, 1103); // NICKNAME_CHAR_LEN
					// A name another player has (a friend, a recommended player, or one in taken_nicknames).
					var taken = Arr(c.S.Root, "friends").Concat(Arr(c.S.Root, "friend_recommend")).OfType<JsonObject>()
						.Select(f => State.Str(f, "nickname") ?? State.Str(f, "nick_name")).Concat(Arr(c.S.Root, "taken_nicknames").Select(n => n?.ToString()));
					Must(!taken.Contains(nick, StringComparer.OrdinalIgnoreCase), 1100); // DUPLICATE_NICKNAME
					if (!free) Must(c.S.Pay(priceType, price));
					c.User["nickname"] = nick;
					c.User["nickname_changes"] = Int(c.User["nickname_changes"]) + 1;
				}
				return new JsonObject
				{
					["is_free"] = free ? 1 : 0, ["price_type"] = priceType, ["price"] = price,
					["current_item_cnt"] = Number(c.S.Money(priceType == 1 ? "gold" : "diamond"))
				};
			});
			Map("FuncGameMoneyCharge", c =>
			{
				var rule = Obj(c.S.Rules, "game_money_charge");
				int cnt = Int(c.User["game_money_charge_cnt"]);
				Must(cnt < Int(rule["max_count"], 5), ERR_NOT_NOW);
				c.S.AddMoney("game_money", Num(rule["amount"], 1000000));
				c.User["game_money_charge_cnt"] = cnt + 1;
				return Pick(c.User, "game_money", "game_money_charge_cnt", "game_money_charge_reset_time");
			});
			// The money is split again by the buy-in share (as FuncGameMoneyPercent splits it); what moved into or out of
			// the safe is reported.
			Map("FuncGameSafeMoneyCheck", c =>
			{
				double money = c.S.Money("game_money"), safe = c.S.Money("game_safe_money");
				double inGame = SplitMoney(c, Int(c.User["g_money_percent"], 100));
				return new JsonObject
				{
					["current_ingame_channel"] = Int(c.User["open_best_channel"]), ["last_game_money"] = Number(money), ["last_game_safe_money"] = Number(safe),
					["update_game_money"] = Number(inGame), ["update_game_safe_money"] = Number(money + safe - inGame)
				};
			});
			Map("FuncGameMoneyPercent", c =>
			{
				// The share of money taken into a game; the rest stays in the safe.
				int percent = Math.Clamp(c.I("percent"), 0, 100);
				double inGame = SplitMoney(c, percent);
				c.User["g_money_percent"] = percent;
				c.User["is_first_percent"] = 0;
				return new JsonObject { ["uid"] = c.S.Uid, ["g_money_percent"] = percent, ["g_money"] = Number(inGame), ["g_safe_money"] = c.User["game_safe_money"].DeepClone() };
			});
			Map("FuncChatReport", c => { Arr(c.S.Root, "reports").Add(Clone(c.Req)); return new JsonObject(); });
		}

		// ------------------------------------------------------------------ design data and shop
		void MapDesignAndShop()
		{
			// Design data is handed over as stored: state.json "design" holds each reply by api name.
			foreach (var api in new[] { "FuncDesignData", "FuncBDConfig", "FuncCharacterConfig", "FuncDiceConfig", "FuncNationItemDesignData", "FuncCompetitionDesign" })
			{
				string name = api;
				Map(name, c => Copy(Obj(Obj(c.S.Root, "design"), name)));
			}
			Map("FuncShopInfo", c => new JsonObject
			{
				["iteminfo"] = CloneAll(ShopItems(c.S, c.I("shop"))), ["user_history"] = new JsonArray(),
				["refresh_remain_timestamp"] = 0, ["refresh_ui"] = "none"
			});
			Map("FuncItemBuy", c => BuyItem(c));
			// Bankruptcy restore offer: state "all_in_care" {channel, time, items: shop item ids}; none when absent.
			Map("FuncAllInCareItemCheck", c =>
			{
				var care = c.S.Root["all_in_care"] as JsonObject;
				var ids = care != null ? Arr(care, "items") : new JsonArray();
				return new JsonObject
				{
					["lasted_bankrupt_channel"] = Int(care?["channel"]), ["available_item_list"] = Clone(ids),
					["item_info_list"] = new JsonArray(ids.Select(id => Clone(AnyShopItem(c.S, Int(id)))).ToArray()), ["lasted_bankrupt_time"] = Number(Num(care?["time"]))
				};
			});
		}

		static JsonArray ShopItems(State s, int shop) => Arr(Obj(s.Root, "shop"), shop.ToString());
		static JsonObject AnyShopItem(State s, int id) =>
			Obj(s.Root, "shop").Select(p => p.Value as JsonArray).Where(a => a != null).SelectMany(a => a.OfType<JsonObject>()).FirstOrDefault(i => Int(i["id"]) == id);

		JsonObject BuyItem(Ctx c)
		{
			// Store billing answers unpaid: a receipt is never accepted.
			if (c.Req["ia"] != null || c.Req["ig"] != null) throw new ApiError(ERR_IAP_RECEIPT, "purchase not paid");
			int itemId = c.I("itemid");
			var item = ShopItems(c.S, c.I("shop")).OfType<JsonObject>().FirstOrDefault(i => Int(i["id"]) == itemId) ?? AnyShopItem(c.S, itemId);
			Must(item != null, ERR_NOT_FOUND);
			int priceType = Int(item["price_type"]);
			if (priceType == 4) throw new ApiError(ERR_IAP_RECEIPT, "purchase not paid");
			Must(c.S.Pay(priceType, Num(item["price"])));
			int type = Int(item["item_type"]);
			double amount = Num(item["count"], 1) + Num(item["count_bonus"]);
			var got = new JsonObject();
			c.S.Grant(type, State.Str(item, "detail", "0"), amount, got);
			if (c.S.Root["all_in_care"] is JsonObject care && Arr(care, "items").Any(id => Int(id) == itemId)) c.S.Root.Remove("all_in_care"); // the restore is used
			return new JsonObject
			{
				["itemcount"] = Number(amount), ["item_id"] = itemId, ["itemid"] = itemId, ["excute_price"] = Number(Num(item["price"])),
				["new_bd_cardlist"] = got["new_bd_card_list"] != null ? Clone(got["new_bd_card_list"]) : new JsonArray(),
				["new_character_cardlist"] = got["new_character_list"] != null ? Clone(got["new_character_list"]) : new JsonArray(),
				["bdinven_size"] = Int(c.S.Root["bdinven_size"], 100), ["character_inven_size"] = Int(c.S.Root["character_inven_size"], 50),
				["excute_item"] = new JsonArray(new JsonObject { ["send_mail"] = 0, ["item_type"] = type, ["item_amount"] = Number(amount) }),
				["user_history"] = new JsonArray(), ["is_free"] = false
			};
		}

		// ------------------------------------------------------------------ building cards
		static double AvgGrade(IEnumerable<JsonObject> cards)
		{
			var deck = cards.Where(x => Int(x["deck"]) == 1).ToList();
			return deck.Count == 0 ? 0 : Math.Round(deck.Average(x => Num(x["grade"])));
		}

		/// <summary>Takes the material items (by id key) out of a list; all must exist.</summary>
		static List<JsonObject> TakeMaterials(JsonArray list, string key, IEnumerable<long> ids, long notThis)
		{
			var found = ids.Select(id => Find(list, key, id)).ToList();
			Must(found.All(f => f != null) && !ids.Contains(notThis), ERR_NOT_FOUND);
			foreach (var f in found) list.Remove(f);
			return found;
		}

		JsonObject CardReply(JsonObject card, double price)
		{
			var r = Copy(card);
			r["card_info"] = Clone(card);
			r["excute_price"] = Number(price);
			r["deck_update"] = new JsonArray();
			return r;
		}

		void MapCards()
		{
			Map("FuncBuildingInven", c => new JsonObject
			{
				["bd_cardlist"] = CloneAll(c.S.Cards), ["bdinven_size"] = Int(c.S.Root["bdinven_size"], 100),
				["bdcard_avg_grade"] = Number(AvgGrade(c.S.Cards.OfType<JsonObject>())), ["buff_bd"] = CloneAll(Arr(c.S.Root, "buff_bd"))
			});
			// Level up / grade up: the materials go, the price is paid, the card gains a level or a grade.
			Func<Ctx, bool, bool, JsonObject> up = (c, level, grade) =>
			{
				long id = c.L("mycard_id");
				var card = Find(c.S.Cards, "mycard_id", id);
				Must(card != null, ERR_NOT_FOUND);
				int maxLevel = Int(c.S.Rules["card_max_level"], 10), maxGrade = Int(c.S.Rules["card_max_grade"], 6);
				Must((!level || Int(card["level"]) < maxLevel) && (!grade || Int(card["grade"]) < maxGrade), ERR_NOT_NOW);
				// A level up costs the game's upgrade price: grade x sqrt(level + 1) x the step, floored, to the nearest hundred.
				float charge = MathF.Floor(Int(card["grade"]) * MathF.Sqrt(Int(card["level"]) + 1) * (float)Num(c.S.Rules["card_upgrade_price"], 500));
				double price = level ? Math.Round(charge / 100) * 100 : Num(c.S.Rules["card_levelup_price"], 1000) * Int(card["level"]);
				Must(c.S.Pay(c.I("price_type") == 0 ? 1 : c.I("price_type"), price));
				TakeMaterials(c.S.Cards, "mycard_id", c.Ids("material"), id);
				if (level) card["level"] = Int(card["level"]) + 1;
				if (grade) card["grade"] = Int(card["grade"]) + 1;
				var r = CardReply(card, price);
				r["add_point"] = 0;
				r["level_bouns"] = 0;
				r["grade_bouns"] = 0;
				return r;
			};
			Map("FuncCardLevelUp_v2", c => up(c, true, false));
			Map("FuncGradeUp", c => up(c, false, true));
			Map("FuncCardSkillReset", c =>
			{
				var card = Find(c.S.Cards, "mycard_id", c.L("mycard_id"));
				Must(card != null, ERR_NOT_FOUND);
				return Copy(card);
			});
			Map("FuncCardSell", c =>
			{
				double gold = 0;
				foreach (long id in c.Ids("mycard_id"))
				{
					var card = Find(c.S.Cards, "mycard_id", id);
					Must(card != null && Int(card["deck"]) == 0, ERR_NOT_FOUND);
					gold += Num(c.S.Rules["card_sell_price"], 50) * Math.Max(1, Int(card["grade"]));
					c.S.Cards.Remove(card);
				}
				c.S.AddMoney("gold", gold);
				return new JsonObject { ["refund_gold"] = Number(gold) };
			});
			Map("FuncSaveDeck", c =>
			{
				var slots = (c.Req["deck_card"] as JsonArray ?? new JsonArray()).OfType<JsonArray>().Select(p => (id: Long(p[0]), nation: Int(p[1]))).Where(p => p.id != 0).ToList();
				Must(slots.All(p => Find(c.S.Cards, "mycard_id", p.id) != null), ERR_NOT_FOUND);
				foreach (var card in c.S.Cards.OfType<JsonObject>()) { card["deck"] = 0; card["deck_nation"] = 0; }
				foreach (var p in slots) { var card = Find(c.S.Cards, "mycard_id", p.id); card["deck"] = 1; card["deck_nation"] = p.nation; }
				return new JsonObject { ["bdcard_avg_grade"] = Number(AvgGrade(c.S.Cards.OfType<JsonObject>())) };
			});
			Map("FuncBDOnOffDeck", c =>
			{
				var on = Find(c.S.Cards, "mycard_id", c.L("on_bd_idx"));
				var off = Find(c.S.Cards, "mycard_id", c.L("off_bd_idx"));
				if (on != null) { on["deck"] = 1; on["deck_nation"] = off == null ? 0 : Int(off["deck_nation"]); }
				if (off != null) { off["deck"] = 0; off["deck_nation"] = 0; }
				return new JsonObject { ["result_on_bd_idx"] = on == null ? 0 : c.L("on_bd_idx"), ["result_off_bd_idx"] = off == null ? 0 : c.L("off_bd_idx") };
			});
			Map("FuncBDAutoDeck", c =>
			{
				// The best cards (grade, then level) go into the deck.
				int size = Int(c.S.Rules["deck_size"], 5);
				var best = c.S.Cards.OfType<JsonObject>().OrderByDescending(x => Int(x["grade"])).ThenByDescending(x => Int(x["level"])).Take(size).ToList();
				foreach (var card in c.S.Cards.OfType<JsonObject>()) card["deck"] = best.Contains(card) ? 1 : 0;
				return new JsonObject();
			});
			Map("FuncCardMix", c =>
			{
				long id = c.L("buff_card_idx");
				var card = Find(c.S.Cards, "mycard_id", id);
				Must(card != null, ERR_NOT_FOUND);
				var mat = TakeMaterials(c.S.Cards, "mycard_id", new[] { c.L("material_card_idx") }, id)[0];
				// A card's exp is at least where its level starts (step x grade x L(L + 1) / 2, L the level below the top
				// one); the material gives its exp at the percentage for the start grades of the material's and the card's kinds.
				Func<JsonObject, int> level = x => Math.Min(Int(x["level"]), Int(c.S.Rules["card_max_level"], 10) - 1);
				Func<JsonObject, int> held = x => Math.Max(Int(x["exp"]), Int(c.S.Rules["card_exp_step"], 100) * Int(x["grade"]) * level(x) * (level(x) + 1) / 2);
				Func<JsonObject, int> start = x => Int(Obj(c.S.Rules, "card_start_grade")[State.Str(x, "card_id")], 1);
				int exp = (int)Math.Ceiling(held(mat) * Num(Arr(c.S.Rules, "card_mix_percent")[start(mat) - 1][start(card) - 1]) / 100);
				card["exp"] = held(card) + exp;
				return new JsonObject { ["card_info"] = Clone(card), ["delete_card_idx"] = Long(mat["mycard_id"]), ["action_add_exp"] = exp };
			});
			Map("FuncInGameTutorialReward", c =>
			{
				int cardId = Int(c.S.Rules["tutorial_reward_card_id"]);
				if (cardId == 0 || Int(c.User["tutorial_rewarded"]) == 1) return new JsonObject();
				c.User["tutorial_rewarded"] = 1;
				c.S.NewCard(cardId);
				return new JsonObject { ["reward_card_id"] = cardId };
			});
		}

		// ------------------------------------------------------------------ characters and dice
		void MapCharactersAndDice()
		{
			Map("FuncCharacterInven", c => new JsonObject
			{
				// Each character with its friends missions (missions.character rows of its character_idx).
				["character_list"] = new JsonArray(c.S.Characters.OfType<JsonObject>().Select(ch =>
				{
					var copy = (JsonObject)Clone(ch);
					copy["mission_list"] = CloneAll(Arr(Obj(c.S.Root, "missions"), "character").OfType<JsonObject>().Where(m => Long(m["character_idx"]) == Long(ch["mycharacter_id"])));
					return (JsonNode)copy;
				}).ToArray()), ["character_inven_size"] = Int(c.S.Root["character_inven_size"], 50)
			});
			Map("FuncCharacterLevelUp", c =>
			{
				long id = c.L("mycharacter_id");
				var ch = Find(c.S.Characters, "mycharacter_id", id);
				Must(ch != null, ERR_NOT_FOUND);
				Must(Int(ch["level"]) < Int(c.S.Rules["character_max_level"], 10), ERR_NOT_NOW);
				var mats = c.Ids("material").ToList();
				Must(mats.All(m => Int(Find(c.S.Characters, "mycharacter_id", m)?["is_lock"]) == 0 && Int(Find(c.S.Characters, "mycharacter_id", m)?["deck"]) == 0), ERR_NOT_FOUND);
				// The price per material and level (the level counted from 1); each material gives its exp and the material
				// exp per grade and level (grades from the character config); the level is the last one of the characters'
				// exp table that the exp reaches, an exp being at least where its level starts.
				double price = Num(c.S.Rules["character_levelup_price"], 1000) * mats.Count * (Int(ch["level"]) + 1);
				Must(c.S.Pay(c.I("price_type") == 0 ? 1 : c.I("price_type"), price));
				var config = Arr(Obj(Obj(c.S.Root, "design"), "FuncCharacterConfig"), "character_list").OfType<JsonObject>().ToList();
				var levelExp = Arr(c.S.Rules, "character_level_exp");
				Func<JsonObject, int> exp = x => Math.Max(Int(x["exp"]), Int(levelExp[Math.Min(Int(x["level"]), levelExp.Count - 1)]));
				int gain = TakeMaterials(c.S.Characters, "mycharacter_id", mats, id).Sum(m => Int(c.S.Rules["character_material_exp"], 100)
					* Int(config.FirstOrDefault(d => Int(d["id"]) == Int(m["character_id"]))?["grade"], 1) * (Int(m["level"]) + 1) + exp(m));
				ch["exp"] = exp(ch) + gain;
				ch["level"] = levelExp.Count(e => Int(e) <= Int(ch["exp"])) - 1;
				var r = Copy(ch);
				r["sell_price"] = Number(price);
				return r;
			});
			Map("FuncCharacterGradeUp", c =>
			{
				// The main character (first) and three materials of its grade, free and unlocked, become one
				// new open character of the next grade (grades from the character config).
				var mats = c.Ids("material").Select(m => Find(c.S.Characters, "mycharacter_id", m)).ToList();
				var config = Arr(Obj(Obj(c.S.Root, "design"), "FuncCharacterConfig"), "character_list").OfType<JsonObject>().ToList();
				Func<JsonObject, int> grade = ch => Int(config.FirstOrDefault(x => Int(x["id"]) == Int(ch?["character_id"]))?["grade"]);
				Must(mats.Count == 4 && mats.All(m => m != null && Int(m["deck"]) == 0 && Int(m["is_lock"]) == 0 && grade(m) == grade(mats[0])));
				var next = config.Where(x => Int(x["open"]) == 1 && Int(x["grade"]) == grade(mats[0]) + 1).ToList();
				Must(next.Count > 0, ERR_NOT_FOUND);
				Must(c.S.Pay(c.I("price_type") == 0 ? 1 : c.I("price_type"), Num(c.S.Rules["character_gradeup_price"], 5000) * grade(mats[0])));
				foreach (var m in mats) c.S.Characters.Remove(m);
				return Copy(c.S.NewCharacter(Int(next[c.S.Rng.Next(next.Count)]["id"])));
			});
			Map("FuncSaveCharacterDeck", c =>
			{
				var ids = c.Ids("deck_character").ToList();
				Must(ids.Count > 0 && ids.All(i => Find(c.S.Characters, "mycharacter_id", i) != null), ERR_NOT_FOUND);
				foreach (var ch in c.S.Characters.OfType<JsonObject>()) ch["deck"] = ids.Contains(Long(ch["mycharacter_id"])) ? 1 : 0;
				return new JsonObject { ["character_deck"] = CloneAll(c.S.Characters.OfType<JsonObject>().Where(x => Int(x["deck"]) == 1)) };
			});
			Map("FuncCharacterSell", c =>
			{
				var ids = c.Ids("mycharacter_ids").ToList();
				Must(ids.All(i => Find(c.S.Characters, "mycharacter_id", i) != null), ERR_CHAR_NOT_OWNED);
				Must(ids.All(i => Int(Find(c.S.Characters, "mycharacter_id", i)["deck"]) == 0), ERR_CHAR_IN_USE);
				Must(ids.All(i => Int(Find(c.S.Characters, "mycharacter_id", i)["is_lock"]) == 0), ERR_CHAR_LOCKED);
				var sold = TakeMaterials(c.S.Characters, "mycharacter_id", ids, 0);
				// Each character pays its grade's price (grades from the character config) and a price per exp point, its exp
				// being at least where its level starts (the characters' exp table).
				var config = Arr(Obj(Obj(c.S.Root, "design"), "FuncCharacterConfig"), "character_list").OfType<JsonObject>().ToList();
				var prices = Arr(c.S.Rules, "character_sell_price");
				var levelExp = Arr(c.S.Rules, "character_level_exp");
				Func<JsonObject, double> price = x => Num(prices[Int(config.FirstOrDefault(d => Int(d["id"]) == Int(x["character_id"]))?["grade"], 1) - 1]);
				Func<JsonObject, int> exp = x => Math.Max(Int(x["exp"]), Int(levelExp[Math.Min(Int(x["level"]), levelExp.Count - 1)]));
				double gold = sold.Sum(x => price(x) + Num(c.S.Rules["character_sell_exp_price"]) * exp(x));
				c.S.AddMoney("gold", gold);
				return new JsonObject { ["sell_gold"] = Number(gold) };
			});
			Map("FuncCharacterIsMaterialLock", c =>
			{
				var ch = Find(c.S.Characters, "mycharacter_id", c.L("character_idx"));
				Must(ch != null, ERR_NOT_FOUND);
				ch["is_lock"] = c.I("is_lock");
				return new JsonObject();
			});

			Map("FuncDiceInven", c => new JsonObject { ["dice_list"] = CloneAll(c.S.Dice), ["user_mission"] = CloneAll(Arr(c.S.Root, "dice_missions")) });
			Map("FuncDiceMisssionList", c => new JsonObject { ["user_mission"] = CloneAll(Arr(c.S.Root, "dice_missions")) });
			Map("FuncSaveDiceDeck", c =>
			{
				long id = c.L("deck_dice");
				Must(Find(c.S.Dice, "mydice_id", id) != null, ERR_NOT_FOUND);
				foreach (var d in c.S.Dice.OfType<JsonObject>()) d["deck"] = Long(d["mydice_id"]) == id ? 1 : 0;
				return new JsonObject { ["dice_deck"] = CloneAll(c.S.Dice.OfType<JsonObject>().Where(x => Int(x["deck"]) == 1)) };
			});
			Map("FuncDiceOpen", c =>
			{
				int diceId = c.I("dice_id");
				Must(!c.S.Dice.OfType<JsonObject>().Any(d => Int(d["dice_id"]) == diceId), ERR_ALREADY);
				Must(c.S.Pay(c.I("price_type"), c.I("price")));
				c.S.NewDice(diceId);
				return new JsonObject { ["dice_list"] = CloneAll(c.S.Dice) };
			});
			Func<Ctx, bool, JsonObject> diceUp = (c, toMax) =>
			{
				var d = Find(c.S.Dice, "mydice_id", c.L("mydice_id"));
				Must(d != null, ERR_NOT_FOUND);
				int max = Int(c.S.Rules["dice_max_level"], 10);
				Must(Int(d["level"]) < max, ERR_NOT_NOW);
				double price = toMax ? 0 : Num(c.S.Rules["dice_levelup_price"], 1000) * (Int(d["level"]) + 1);
				Must(c.S.Pay(c.I("price_type") == 0 ? 1 : c.I("price_type"), price));
				d["level"] = toMax ? max : Int(d["level"]) + 1;
				var r = Copy(d);
				r["excute_price"] = Number(price);
				return r;
			};
			Map("FuncDiceLevelUp", c => diceUp(c, false));
		}

		// ------------------------------------------------------------------ nation skills (nation items)
		void MapNationItems()
		{
			const string KEY = "my_nation_item_idx";
			Map("FuncNationItemList", c => new JsonObject { ["deck_size"] = Int(c.S.Root["nation_deck_size"], 3), ["nation_item_list"] = CloneAll(c.S.NationItems) });
			Map("FuncNationItemSlotInfo", c => new JsonObject { ["nation_item_slot_list"] = CloneAll(Arr(c.S.Root, "nation_slots")) });
			Map("FuncNationItemSell", c =>
			{
				var ids = c.Ids("arr_sell_idx").ToList();
				Must(ids.All(i => Find(c.S.NationItems, KEY, i) != null), ERR_SKILL_NOT_OWNED);
				Must(ids.All(i => Int(Find(c.S.NationItems, KEY, i)["deck_nation_code"]) == 0), ERR_SKILL_IN_USE);
				var sold = TakeMaterials(c.S.NationItems, KEY, ids, 0);
				// The price of each grade is the design's sell_price[grade - 1]; the reply gives the gold after the sale.
				var prices = Arr(Obj(Obj(c.S.Root, "design"), "FuncNationItemDesignData"), "sell_price");
				c.S.AddMoney("gold", sold.Sum(x => Int(x["grade"]) >= 1 && Int(x["grade"]) <= prices.Count ? Num(prices[Int(x["grade"]) - 1]) : 0));
				return new JsonObject { ["reward_type"] = 1, ["reward_price"] = Number(c.S.Money("gold")), ["delete_idx_list"] = new JsonArray(ids.Select(i => (JsonNode)i).ToArray()) };
			});
			Map("FuncNationItemGradeUp", c =>
			{
				// The materials merge into one item of the next grade.
				var ids = c.Ids("arr_material_nation_item_idx").ToList();
				Must(ids.Count >= 2, ERR_NOT_FOUND);
				var mats = TakeMaterials(c.S.NationItems, KEY, ids, 0);
				var item = Copy(mats[0]);
				item[KEY] = c.S.NextId(c.S.NationItems, KEY, 1);
				item["grade"] = Int(mats[0]["grade"]) + 1;
				item["level"] = 1;
				item["exp"] = 0;
				item["deck_nation_code"] = 0;
				item["deck_order_seq"] = 0;
				c.S.NationItems.Add(item);
				return new JsonObject { ["new_nation_item"] = new JsonArray(Clone(item)), ["delete_idx_list"] = new JsonArray(ids.Select(i => (JsonNode)i).ToArray()) };
			});
			Map("FuncNationItemLevelUp", c =>
			{
				long id = c.L("object_nation_item_idx");
				var item = Find(c.S.NationItems, KEY, id);
				Must(item != null, ERR_NOT_FOUND);
				var ids = c.Ids("arr_material_nation_item_idx").ToList();
				TakeMaterials(c.S.NationItems, KEY, ids, id);
				item["level"] = Int(item["level"]) + 1;
				return new JsonObject
				{
					["is_level_up"] = 1, ["object_nation_item"] = new JsonArray(Clone(item)),
					["delete_idx_list"] = new JsonArray(ids.Select(i => (JsonNode)i).ToArray())
				};
			});
		}

		// ------------------------------------------------------------------ mail and messages
		static IEnumerable<JsonArray> MailLists(State s)
		{
			var mail = Obj(s.Root, "mail");
			yield return Arr(mail, "basic");
			yield return Arr(mail, "social");
		}

		void MapMailAndMessages()
		{
			Map("FuncMail", c =>
			{
				var mail = Obj(c.S.Root, "mail");
				return new JsonObject { ["basic"] = CloneAll(Arr(mail, "basic")), ["social"] = CloneAll(Arr(mail, "social")) };
			});
			Map("FuncTotalMailCount", c => new JsonObject
			{
				["mail_count"] = MailLists(c.S).Sum(l => l.Count), ["unread_message_count"] = Arr(c.S.Root, "messages").Count
			});
			Map("FuncMailForEventQueue", c =>
			{
				var types = c.Ids("type").ToList();
				var all = MailLists(c.S).SelectMany(l => l.OfType<JsonObject>()).ToList();
				var list = all.Where(m => types.Count == 0 || types.Contains(Long(m["mail_type"])));
				return new JsonObject { ["mail_total_cnt"] = all.Count, ["mail_list"] = CloneAll(list) };
			});
			Map("FuncMailReward", c =>
			{
				// A received mail leaves the list and its reward is added; one is_reward entry per id sent.
				var reply = new JsonObject();
				var isReward = new JsonArray();
				var notUser = new JsonArray();
				foreach (var idNode in c.Req["mail_id"] as JsonArray ?? new JsonArray())
				{
					string id = idNode is JsonValue v && v.TryGetValue(out string s) ? s : idNode?.ToJsonString();
					JsonObject found = null;
					JsonArray owner = null;
					foreach (var l in MailLists(c.S))
					{
						found = l.OfType<JsonObject>().FirstOrDefault(m => State.Str(m, "mail_id") == id);
						if (found != null) { owner = l; break; }
					}
					if (found == null) { isReward.Add(false); notUser.Add(id); continue; }
					owner.Remove(found);
					c.S.Grant(Int(found["reward_item_type"]), State.Str(found, "reward_detail", "0"), Num(found["reward_amount"]), reply);
					isReward.Add(true);
				}
				reply["is_reward"] = isReward;
				reply["not_user_mail"] = notUser;
				reply["max_gamemoney_mail"] = new JsonArray();
				return reply;
			});

			Map("FuncSendMessageList", c => new JsonObject { ["list"] = CloneAll(Arr(c.S.Root, "messages")), ["send_cnt"] = Int(c.User["my_message_send_cnt"]) });
			Map("FuncSendMessage", c =>
			{
				Arr(c.S.Root, "sent_messages").Add(new JsonObject
				{
					["recive_uid"] = c.Str("recive_uid"), ["reply_idx"] = c.I("reply_idx"), ["message"] = c.Str("message"),
					["create_dt"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")
				});
				c.User["my_message_send_cnt"] = Int(c.User["my_message_send_cnt"]) + 1;
				return new JsonObject { ["send_cnt"] = Int(c.User["my_message_send_cnt"]) };
			});
		}

		// ------------------------------------------------------------------ friends and social
		void MapFriends()
		{
			Map("FuncSNSFriend", c => new JsonObject { ["friendlist"] = CloneAll(Arr(c.S.Root, "friends")) });
			// The friends who can be invited into a wait room: those not dormant, online unless their row says where they are.
			Map("FuncSNSFriendAtWaitRoom", c => new JsonObject
			{
				["friendlist"] = CloneAll(Arr(c.S.Root, "friends")),
				["inviteable_user_list"] = new JsonArray(Arr(c.S.Root, "friends").OfType<JsonObject>().Where(f => f["dormant"]?.GetValue<bool>() != true).Select(f => (JsonNode)new JsonObject
				{
					["uid"] = State.Str(f, "uid", ""), ["location"] = Int(f["location"], 1), ["game_money"] = Number(Num(f["game_money"])), ["game_safe_money"] = 0,
					["reject_invite"] = false, ["is_inviteable"] = true, ["min_enter_ch_speed"] = 0, ["time"] = 0, ["gender_type"] = Int(f["gender_type"]), ["gender_category"] = 0, ["lv"] = Int(f["level"], 1)
				}).ToArray())
			});
			Map("FuncFriendsListWorld", c =>
			{
				// Ranking: the user and the friends by score.
				var me = new JsonObject
				{
					["uid"] = c.S.Uid, ["nickname"] = State.Str(c.User, "nickname", ""), ["profile_url"] = State.Str(c.User, "profile_url", "none"),
					["score"] = Number(Num(c.User["score"])), ["grade"] = Int(c.User["grade"]), ["online_location"] = 0, ["energy_send_time"] = "0",
					["k_uid"] = c.S.Uid, ["k_playerId"] = State.Str(c.User, "k_playerId", c.S.Uid)
				};
				var all = Arr(c.S.Root, "friends").OfType<JsonObject>().Select(f => { var r = Copy(f); r["k_uid"] = Clone(f["sns_uid"]); return r; }).Append(me).OrderByDescending(f => Num(f["score"])).ToList();
				for (int i = 0; i < all.Count; i++) all[i]["ranking"] = (i + 1).ToString();
				return new JsonObject { ["user_list"] = new JsonArray(all.ToArray()), ["score_next_grade"] = 0 };
			});
			Func<Ctx, JsonObject> profile = c =>
			{
				string uid = c.Str("uid");
				if (uid == c.S.Uid) return OwnProfile(c.S);
				var f = Arr(c.S.Root, "friends").OfType<JsonObject>().FirstOrDefault(x => State.Str(x, "uid") == uid);
				var detail = Obj(c.S.Root, "profiles")[uid] as JsonObject ?? Obj(c.S.Root, "profiles")["default"] as JsonObject ?? new JsonObject();
				var r = Copy(detail);
				if (f != null) foreach (var kv in f) r[kv.Key] = Clone(kv.Value);
				return r;
			};
			Map("FuncFriendUserInfo_v3", profile);
			Map("FuncFriendSearch", c =>
			{
				string nick = c.Str("nickname");
				var f = Arr(c.S.Root, "friends").Concat(Arr(c.S.Root, "friend_recommend")).OfType<JsonObject>()
					.FirstOrDefault(x => State.Str(x, "nickname") == nick || State.Str(x, "nick_name") == nick);
				if (f == null) return null; // retdata not an object: the client shows "no such user"
				return new JsonObject
				{
					["friend_uid"] = State.Str(f, "uid") ?? State.Str(f, "friend_uid"), ["nick_name"] = nick, ["character_id"] = Int(f["character_id"]),
					["profile_img"] = State.Str(f, "profile_url") ?? State.Str(f, "profile_img", "none"), ["last_login_time"] = Now.ToString()
				};
			});
			Map("FuncFriendAction", c =>
			{
				string uid = c.Str("friend_uid"), action = c.Str("action_type");
				var friends = Arr(c.S.Root, "friends");
				var requests = Arr(c.S.Root, "friend_requests");
				var req = requests.OfType<JsonObject>().FirstOrDefault(x => State.Str(x, "friend_uid") == uid);
				var fr = friends.OfType<JsonObject>().FirstOrDefault(x => State.Str(x, "uid") == uid);
				var r = new JsonObject { ["status"] = action };
				switch (action)
				{
					case "R": Arr(c.S.Root, "sent_friend_requests").Add(uid); break;
					case "A":
						Must(req != null || fr != null, ERR_NOT_FOUND);
						if (req != null)
						{
							requests.Remove(req);
							fr = new JsonObject
							{
								["uid"] = uid, ["sns_uid"] = uid, ["nickname"] = State.Str(req, "nick_name", ""), ["profile_url"] = State.Str(req, "profile_img", "none"),
								["score"] = 0, ["energy_send_time"] = "0", ["help_send_time"] = "0", ["wake_send_time"] = "0", ["dormant"] = false, ["level"] = 1
							};
							friends.Add(fr);
						}
						var info = Copy(fr);
						info["k_uid"] = uid; info["k_playerId"] = uid; info["online_location"] = 0; info["ranking"] = "0"; info["grade"] = 0;
						r["f_info"] = info;
						break;
					default: // B (block) and D (delete / decline)
						if (req != null) requests.Remove(req);
						if (fr != null) friends.Remove(fr);
						break;
				}
				return r;
			});
			Map("FuncFriendRequestList", c => new JsonObject { ["total_count"] = Arr(c.S.Root, "friend_requests").Count, ["request_list"] = CloneAll(Arr(c.S.Root, "friend_requests")) });
			Map("FuncFriendRecommend", c => new JsonObject { ["recommend_list"] = CloneAll(Arr(c.S.Root, "friend_recommend")) });
			Map("FuncSNSFriendInviteInfo", c =>
			{
				var inv = Copy(Obj(c.S.Root, "invite"));
				inv["invite_log"] = CloneAll(Arr(Obj(c.S.Root, "invite"), "invite_log"));
				return inv;
			});
			Map("FuncSNSMessageLog", c =>
			{
				// Invites are recorded; an energy gift to a friend stamps its send time (once a day).
				var r = new JsonObject { ["msgtime"] = Now.ToString(), ["reward"] = new JsonArray(), ["send_result"] = 1 };
				var inv = Obj(c.S.Root, "invite");
				if (c.Req["invite_list"] is JsonArray list)
				{
					var log = Arr(inv, "invite_log");
					foreach (var e in list.OfType<JsonObject>()) log.Add(new JsonObject { ["is_visible"] = 1, ["k_service_id"] = State.Str(e, "sns_uid", "") });
					inv["invite_cnt"] = Int(inv["invite_cnt"]) + list.Count;
				}
				r["total_invite_count"] = Int(inv["invite_cnt"]).ToString();
				r["reward_cnt"] = "0";
				string receiver = c.Str("receiver_uid");
				var fr = Arr(c.S.Root, "friends").OfType<JsonObject>().FirstOrDefault(x => State.Str(x, "uid") == receiver);
				if (fr != null)
				{
					if (Now - Long(fr["energy_send_time"]) < 86400) r["send_result"] = 3;
					else fr["energy_send_time"] = Now.ToString();
				}
				r["day_remain_energy_send_cnt"] = Arr(c.S.Root, "friends").OfType<JsonObject>().Count(x => Now - Long(x["energy_send_time"]) >= 86400);
				return r;
			});
			Map("FuncSNSSocialLog", c => Copy(Obj(c.S.Root, "social_log")));
			Map(new[] { "FuncKakaoUserSpecialGift", "FuncOverTake", "FuncCoupleRandomAdd" }, c =>
			{
				Arr(c.S.Root, "social_events").Add(Clone(c.Req));
				return new JsonObject();
			});
			Map("FuncComebackMsg", c => Copy(Obj(c.S.Root, "comeback")));
			Map("FuncComebackMsgSend", c =>
			{
				var cb = Obj(c.S.Root, "comeback");
				var uids = (c.Req["game_uid_list"] as JsonArray ?? new JsonArray()).Select(n => Clone(n)).ToArray();
				cb["today_send_cnt"] = Int(cb["today_send_cnt"]) + uids.Length;
				cb["total_send_cnt"] = Int(cb["total_send_cnt"]) + uids.Length;
				return new JsonObject { ["sended_uids"] = new JsonArray(uids) };
			});
			Map("FuncCoupleRandomSearch", c => new JsonObject { ["list"] = new JsonArray(), ["refresh_time"] = 0 });
		}

		/// <summary>The user's own profile (same fields as a friend's): deck character, best deck card, win record.</summary>
		static JsonObject OwnProfile(State s)
		{
			var ch = s.Characters.OfType<JsonObject>().FirstOrDefault(x => Int(x["deck"]) == 1) ?? new JsonObject();
			var deck = s.Cards.OfType<JsonObject>().Where(x => Int(x["deck"]) == 1).ToList();
			var best = deck.OrderByDescending(x => Num(x["price"])).FirstOrDefault() ?? new JsonObject();
			var total = Obj(Obj(s.Root, "win_info"), "total");
			int games = Int(total["win"]) + Int(total["defeat"]);
			return new JsonObject
			{
				["uid"] = s.Uid, ["nickname"] = State.Str(s.User, "nickname", ""), ["character_id"] = Int(ch["character_id"]), ["character_level"] = Int(ch["level"]),
				["bdcard_id"] = Int(best["card_id"]), ["bdcard_level"] = Int(best["level"]), ["bdcard_prcie"] = Number(Num(best["price"])),
				["win_rate"] = games == 0 ? 0 : Int(total["win"]) * 100 / games, ["top_win_point"] = Int(total["top_win_point"]),
				["total_win_point"] = Int(total["sum_win_point"]), ["bdcard_total_price"] = Number(deck.Sum(x => Num(x["price"]))),
				["bdcard_avg_grade"] = Number(AvgGrade(deck))
			};
		}

		// ------------------------------------------------------------------ missions, events, rewards
		/// <summary>A mission reward: once, when its count has reached its goal.</summary>
		JsonObject MissionReward(Ctx c, JsonArray list, long id)
		{
			var m = Find(list, "id", id);
			Must(m != null, ERR_NOT_FOUND);
			Must(Int(m["is_reward"]) == 0, ERR_ALREADY);
			Must(Int(m["count"]) >= Int(m["max_count"]), ERR_NOT_NOW);
			m["is_reward"] = 1;
			var r = new JsonObject();
			c.S.Grant(Int(m["reward_type"]), State.Str(m, "reward_detail", "0"), Num(m["reward_amount"]), r);
			return r;
		}

		/// <summary>Splits the money and the safe money by the share taken into games; returns the money in games.</summary>
		static double SplitMoney(Ctx c, int percent)
		{
			double total = c.S.Money("game_money") + c.S.Money("game_safe_money");
			double inGame = Math.Floor(total * Math.Clamp(percent, 0, 100) / 100);
			c.User["game_money"] = Number(inGame);
			c.User["game_safe_money"] = Number(total - inGame);
			return inGame;
		}

		/// <summary>Grants the reward a row names (reward_type, reward_detail, reward_amount) and adds it to the reply's "reward" list.</summary>
		static void GrantNamed(State s, JsonObject row, JsonObject reply)
		{
			s.Grant(Int(row["reward_type"]), State.Str(row, "reward_detail", "0"), Num(row["reward_amount"]), reply);
			Arr(reply, "reward").Add(new JsonObject { ["reward_type"] = Int(row["reward_type"]), ["reward_amount"] = Number(Num(row["reward_amount"])), ["detail"] = State.Str(row, "reward_detail", "0") });
		}

		/// <summary>The star point state with reward_cnt: the steps reached and not yet received.</summary>
		static JsonObject StarPoints(JsonObject sp)
		{
			var r = Copy(sp);
			r["reward_cnt"] = Arr(sp, "steps").OfType<JsonObject>().Count(x => Num(sp["total"]) >= Num(x["need_point"]) && !Arr(sp, "rewarded_steps").Any(n => Int(n) == Int(x["step"])));
			return r;
		}

		void MapMissionsAndEvents()
		{
			JsonArray M(Ctx c, string k) => Arr(Obj(c.S.Root, "missions"), k);
			Map("FuncDailyMissionList", c => new JsonObject { ["daily_mission_list"] = CloneAll(M(c, "daily")) });
			Map("FuncWeekMissionList", c => new JsonObject { ["week_mission_list"] = CloneAll(M(c, "week")) });
			Map("FuncAchieveList", c => new JsonObject { ["achieve_mission_list"] = CloneAll(M(c, "achieve")) });
			Map("FuncDailyMissionReward", c => MissionReward(c, M(c, "daily"), c.L("id")));
			Map("FuncWeekMissionReward", c => MissionReward(c, M(c, "week"), c.L("id")));
			Map("FuncAchieveReward", c => MissionReward(c, M(c, "achieve"), c.L("id")));
			Map("FuncCharacterMissionList", c => new JsonObject
			{
				["mission_list"] = CloneAll(M(c, "character").OfType<JsonObject>().Where(m => Long(m["character_idx"]) == c.L("character_idx")))
			});
			Map("FuncCharacterMissionReward", c =>
			{
				MissionReward(c, M(c, "character"), c.L("id"));
				return new JsonObject { ["result"] = new JsonObject { ["success"] = 1 }, ["send_reward_mail"] = 0 };
			});

			// Friend mission: the state's friend mission as stored.
			Map("FuncFriendMission", c => new JsonObject { ["friend_mission_list"] = Copy(Obj(Obj(c.S.Root, "missions"), "friend")) });

			Map("FuncFortuneCookie", c =>
			{
				var f = Obj(c.S.Root, "fortune");
				var days = Arr(f, "amounts");
				int day = Int(f["day_id"], 1);
				return new JsonObject
				{
					["is_current_max"] = day > days.Count ? 1 : 0, ["next_day_id"] = day, ["next_reward_amount"] = Number(Num(days.ElementAtOrDefault(day - 1))),
					["limit_time"] = Math.Max(0, Long(f["next_time"]) - Now) // seconds until the next cookie
				};
			});
			Map("FuncFortuneReward", c =>
			{
				var f = Obj(c.S.Root, "fortune");
				var days = Arr(f, "amounts");
				int day = Int(f["day_id"], 1);
				Must(day >= 1 && day <= days.Count && Long(f["next_time"]) <= Now, ERR_NOT_NOW);
				double amount = Num(days[day - 1]);
				c.S.AddMoney("game_money", amount);
				f["day_id"] = day + 1;
				f["next_time"] = Now + Long(f["cooldown"]);
				return new JsonObject
				{
					["cur_reward_day_id"] = day, ["cur_reward_item_type"] = 12, ["cur_reward_amount"] = Number(amount),
					["next_reward_day_id"] = day + 1 <= days.Count ? day + 1 : 0, ["next_reward_amount"] = Number(Num(days.ElementAtOrDefault(day))),
					["next_limit_time"] = Long(f["cooldown"]), ["real_reward_amount"] = Number(amount)
				};
			});
			Map("FuncGiftBoxReward", c =>
			{
				var box = Obj(Obj(c.S.Rules, "giftbox"), c.I("box_type").ToString());
				var rewards = Arr(box, "rewards");
				Must(rewards.Count > 0, ERR_NOT_FOUND);
				int material = c.I("material"); // 0 free, 1 friend points, 2 diamonds
				if (material == 1) Must(c.S.Pay(3, Num(box["price_fp"])));
				if (material == 2) Must(c.S.Pay(2, Num(box["price_diamond"])));
				var pick = (JsonObject)rewards[c.S.Rng.Next(rewards.Count)];
				c.S.Grant(Int(pick["reward_type"]), State.Str(pick, "reward_detail", "0"), Num(pick["reward_amount"]), new JsonObject());
				return new JsonObject { ["reward"] = Copy(pick), ["send_reward_mail"] = 0 };
			});
			Map("FuncCoupon", c =>
			{
				var coupons = Obj(c.S.Root, "coupons");
				string code = c.Str("coupon");
				// An unknown or used code gives no reward (the client shows its coupon failure).
				if (!(coupons[code] is JsonArray items)) return new JsonObject { ["is_reward"] = 0, ["reward_info"] = new JsonArray() };
				coupons.Remove(code);
				// The rewards arrive by mail.
				var basic = Arr(Obj(c.S.Root, "mail"), "basic");
				long id = MailLists(c.S).SelectMany(l => l.OfType<JsonObject>()).Select(m => Long(m["mail_id"])).DefaultIfEmpty(0).Max();
				foreach (var it in items.OfType<JsonObject>())
					basic.Add(new JsonObject
					{
						["mail_id"] = (++id).ToString(), ["mail_type"] = 1, ["reward_item_type"] = Int(it["type"]), ["reward_detail"] = State.Str(it, "detail", "0"),
						["reward_amount"] = Number(Num(it["amount"])), ["expire_check"] = 1, ["expire_time"] = (Now + 30 * 86400).ToString(), ["send_uid"] = "0",
						["title"] = "Coupon " + code, ["sender_profile_image"] = "none", ["sender_name"] = "system"
					});
				return new JsonObject { ["is_reward"] = 1, ["reward_info"] = Clone(items) };
			});
			Map("FuncDayEvent", c => new JsonObject { ["event"] = CloneAll(Arr(c.S.Root, "day_events")) });
			Map("FuncComebackEvent", c =>
			{
				if (!(c.S.Root["comeback_event"] is JsonObject ev)) throw new ApiError(ERR_NO_COMEBACK);
				return Copy(ev);
			});
			Map("FuncComebackReward", c =>
			{
				// The offered comeback reward (state "comeback_event" {idx, cur_day}) is taken once: the event leaves the
				// state, and a reward it names is granted and named in the reply.
				var ev = c.S.Root["comeback_event"] as JsonObject;
				Must(ev != null && Int(ev["idx"]) == c.I("evt_idx") && Int(ev["cur_day"]) == c.I("evt_type"), ERR_NO_COMEBACK);
				var r = new JsonObject { ["reward"] = new JsonArray() };
				if (ev["reward_type"] != null) GrantNamed(c.S, ev, r);
				c.S.Root.Remove("comeback_event");
				return r;
			});
			Map("FuncStarPointInfo", c =>
			{
				if (!(c.S.Root["star_point"] is JsonObject sp)) throw new ApiError(ERR_NO_STAR_EVENT);
				return StarPoints(sp);
			});
			Map("FuncStarPointReward", c =>
			{
				// A step is rewarded once, when the collected star points reach it.
				if (!(c.S.Root["star_point"] is JsonObject sp)) throw new ApiError(ERR_NO_STAR_EVENT);
				int stepNo = c.I("reward_step");
				var done = Arr(sp, "rewarded_steps");
				Must(!done.Any(n => Int(n) == stepNo), ERR_STAR_ALREADY);
				var step = Arr(sp, "steps").OfType<JsonObject>().FirstOrDefault(x => Int(x["step"]) == stepNo);
				Must(step != null, ERR_NOT_FOUND);
				Must(Num(sp["total"]) >= Num(step["need_point"]), ERR_NOT_NOW);
				done.Add(stepNo);
				var r = StarPoints(sp);
				r["reward"] = new JsonArray();
				GrantNamed(c.S, step, r);
				return r;
			});
			Map("FuncReqKakaoEmotion_v3", c => new JsonObject { ["emoticon_reward_status"] = Int(c.User["emoticon_reward_status"]) });
		}
	}
}
