// Stand-in for the game's servers: the one user's state (money, cards, characters, dice, nation
// skills, mail, friends, missions, shop, design data), loaded from a JSON file at start and kept in
// memory. Requests change it only where they plainly say so; the file itself is never written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed class State
	{
		readonly string m_original;
		public readonly object Lock = new object();
		public Random Rng = new Random();   // the server's random source (dice, first turn, draws); a test may set a seeded one
		public JsonObject Root;

		public State(string file)
		{
			m_original = File.ReadAllText(file);
			Reset();
		}

		/// <summary>Back to the state as loaded (used by unregister and data reset).</summary>
		public void Reset()
		{
			Root = JsonNode.Parse(m_original).AsObject();
			// Ids start after the loaded ones, so a removed item's id is never given out again.
			SeedId(Cards, "mycard_id", 1);
			SeedId(Characters, "mycharacter_id", 1);
			SeedId(Dice, "mydice_id", 1);
			SeedId(NationItems, "my_nation_item_idx", 1);
		}

		public string Uid => Str(Root, "uid", "u0001");
		public JsonObject User => Obj(Root, "user");
		public JsonObject Rules => Obj(Root, "rules");
		public JsonArray Cards => Arr(Root, "cards");
		public JsonArray Characters => Arr(Root, "characters");
		public JsonArray Dice => Arr(Root, "dice");
		public JsonArray NationItems => Arr(Root, "nation_items");

		// ---- JSON helpers ----
		public static JsonObject Obj(JsonObject o, string key)
		{
			if (o[key] is JsonObject x) return x;
			x = new JsonObject();
			o[key] = x;
			return x;
		}

		public static JsonArray Arr(JsonObject o, string key)
		{
			if (o[key] is JsonArray x) return x;
			x = new JsonArray();
			o[key] = x;
			return x;
		}

		public static double Num(JsonNode n, double def = 0)
		{
			if (!(n is JsonValue v)) return def;
			string text = v.GetValueKind() switch
			{
				JsonValueKind.Number => v.ToJsonString(),
				JsonValueKind.String => v.GetValue<string>(),
				JsonValueKind.True => "1",
				JsonValueKind.False => "0",
				_ => null
			};
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : def;
		}

		public static long Long(JsonNode n, long def = 0) => (long)Num(n, def);
		public static int Int(JsonNode n, int def = 0) => (int)Num(n, def);

		public static string Str(JsonObject o, string key, string def = null)
		{
			var n = o[key];
			if (n is JsonValue v) return v.TryGetValue(out string s) ? s : v.ToJsonString();
			return def;
		}

		/// <summary>A number as JSON: an integer literal when it has no fraction (the client reads AsInt).</summary>
		public static JsonNode Number(double d) => d == Math.Floor(d) && Math.Abs(d) < 9e15 ? JsonValue.Create((long)d) : JsonValue.Create(d);

		public static JsonNode Clone(JsonNode n) => n == null ? null : JsonNode.Parse(n.ToJsonString());

		public static JsonArray CloneAll(IEnumerable<JsonNode> items) => new JsonArray(items.Select(Clone).ToArray());

		public static JsonObject Find(JsonArray list, string key, long id) =>
			list.OfType<JsonObject>().FirstOrDefault(e => Long(e[key], long.MinValue) == id);

		public static bool Remove(JsonArray list, string key, long id)
		{
			var e = Find(list, key, id);
			return e != null && list.Remove(e);
		}

		/// <summary>A new id for a list: never one that was used before (kept in "next_ids").</summary>
		public long NextId(JsonArray list, string key, long first)
		{
			long id = SeedId(list, key, first);
			Obj(Root, "next_ids")[key] = id + 1;
			return id;
		}

		/// <summary>Makes the id counter of a list pass every id in it; returns the next free id.</summary>
		long SeedId(JsonArray list, string key, long first)
		{
			var counters = Obj(Root, "next_ids");
			long id = Math.Max(Math.Max(first, Long(counters[key])), list.OfType<JsonObject>().Select(e => Long(e[key]) + 1).DefaultIfEmpty(first).Max());
			counters[key] = id;
			return id;
		}

		public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		// ---- money ----
		/// <summary>User field that holds a price type (MB_SHOP_TYPE_PRICE) or an item type (MB_SHOP_TYPE_ITEM).</summary>
		static string PriceField(int priceType) => priceType switch
		{
			1 => "gold", 2 => "diamond", 3 => "fp", 6 => "fp", 7 => "event_money", 8 => "star_point",
			12 => "game_money", 17 => "trophy", _ => null
		};

		static string ItemField(int itemType) => itemType switch
		{
			1 => "gold", 2 => "diamond", 3 => "fp", 4 => "ticket", 5 => "energy", 12 => "game_money", 83 => "event_money", _ => null
		};

		public double Money(string field) => Num(User[field]);

		public void AddMoney(string field, double amount) { User[field] = Number(Money(field) + amount); }

		/// <summary>Takes a price from the user's money; false (nothing taken) when it is short.</summary>
		public bool Pay(int priceType, double price)
		{
			if (price <= 0) return true;
			string f = PriceField(priceType);
			if (f == null || Money(f) < price) return false;
			AddMoney(f, -price);
			return true;
		}

		// ---- owned things ----
		public JsonObject NewCard(int cardId, int grade = 1)
		{
			var c = new JsonObject
			{
				["mycard_id"] = NextId(Cards, "mycard_id", 1), ["card_id"] = cardId, ["level"] = 1, ["exp"] = 0,
				["grade"] = grade, ["deck"] = 0, ["deck_nation"] = 0, ["price"] = Num(Rules["card_base_price"], 10000), ["get_time"] = Now
			};
			Cards.Add(c);
			return c;
		}

		public JsonObject NewCharacter(int characterId)
		{
			var c = new JsonObject
			{
				["mycharacter_id"] = NextId(Characters, "mycharacter_id", 1), ["character_id"] = characterId, ["level"] = 1,
				["exp"] = 0, ["deck"] = 0, ["is_lock"] = 0, ["get_time"] = Now
			};
			Characters.Add(c);
			return c;
		}

		public JsonObject NewDice(int diceId)
		{
			var d = new JsonObject { ["mydice_id"] = NextId(Dice, "mydice_id", 1), ["dice_id"] = diceId, ["level"] = 1, ["deck"] = 0 };
			Dice.Add(d);
			return d;
		}

		int Draw(string poolName)
		{
			var pool = Arr(Rules, poolName);
			return pool.Count == 0 ? 0 : Int(pool[Rng.Next(pool.Count)]);
		}

		/// <summary>
		/// Gives a reward of an item type (MB_SHOP_TYPE_ITEM) to the user and records what was made in
		/// the reply lists the parsers read (new_bd_card_list, new_character_list, ...).
		/// </summary>
		public void Grant(int itemType, string detail, double amount, JsonObject reply)
		{
			int.TryParse(detail, out int id);
			int count = Math.Max(1, (int)amount);
			string field = ItemField(itemType);
			if (field != null) { AddMoney(field, amount); return; }
			switch (itemType)
			{
				case 71: case 77: // a building card
					for (int i = 0; i < count; i++) Arr(reply, "new_bd_card_list").Add(Clone(NewCard(id)));
					break;
				case 7: case 70: case 72: case 73: case 74: case 75: case 790: case 791: case 701: case 702: case 703: case 704:
					for (int i = 0; i < count; i++) Arr(reply, "new_bd_card_list").Add(Clone(NewCard(Draw("building_pack_pool"))));
					break;
				case 61: case 10:
					for (int i = 0; i < count; i++) Arr(reply, "new_character_list").Add(Clone(NewCharacter(id)));
					break;
				case 6: case 60: case 62: case 63: case 64: case 65: case 66: case 76: case 620: case 621:
					for (int i = 0; i < count; i++) Arr(reply, "new_character_list").Add(Clone(NewCharacter(Draw("character_pack_pool"))));
					break;
				case 9:
					Arr(reply, "new_dice_list").Add(Clone(NewDice(id)));
					break;
				case 81: case 8:
					for (int i = 0; i < count; i++) Arr(User, "inven_item_list").Add(new JsonObject { ["item_id"] = id });
					break;
				default:
					Arr(Root, "other_rewards").Add(new JsonObject { ["type"] = itemType, ["detail"] = detail, ["amount"] = Number(amount) });
					break;
			}
		}
	}
}
