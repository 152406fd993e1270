/*
 * Applies a list of product prices from the server to the price tables held by UserInfoManager.
 * Each product's ID must already be a key of tierInfo, and that entry receives the product's price
 * and its priceType, profileType, tier and type strings. When all three of priceType, type and
 * tier are recognised, they select one of 48 bucket dictionaries (two currencies × six types ×
 * four tiers). The key is updated or added there and removed from the other seven buckets of the
 * same type. Products are applied in list order, so a later entry for the same ID overrides an
 * earlier one.
 */
using UnityEngine;
using System;
using MiniJSON;
using System.Collections.Generic;

public partial class UserInfoManager : MonoBehaviour {

	/// <summary>
	/// Each product dictionary needs the string keys ID, Price, priceType, profileType, tier and
	/// type. A missing key throws KeyNotFoundException, and a null value in any field except Price
	/// throws NullReferenceException on ToString; in both cases earlier products stay applied and
	/// the rest are skipped. A null list throws at the foreach, and an empty list changes nothing.
	/// Every comparison below uses ==, which is ordinal and case-sensitive, so "Basic" or "Tokens"
	/// match no branch.
	/// </summary>
	public void UpdateOnlinePriceInGameServer (List<Dictionary<string, object>> Products)
	{
		
		// Each product is handled on its own, and only the dictionary changes carry over to the
		// next iteration. Two entries with the same ID are therefore applied in turn, and the
		// second one's price and bucket are what remain.
		foreach (var item in Products)
		{
			// The ID value is turned into text with ToString, so a numeric ID of 42 becomes the
			// key "42" and must match tierInfo's keys in exactly that form.
			string key  = item["ID"].ToString();
			// Only products already known in tierInfo are updated, and this method never adds a
			// key to tierInfo. An ID that has not been loaded beforehand is skipped, along with
			// all of its bucket changes, and no error is raised.
			if(tierInfo.ContainsKey (key))
			{
				// Reads the existing entry so its fields can be overwritten with the server values
				// below. Any field not assigned below keeps its prior value.
				TierInfoConsultClass info = tierInfo[key];
				// The id is set to the lookup key itself, so it matches the key it is stored under
				// even if the entry held a different id before.
				info.id = key;
				// Convert.ToInt32 handles the boxed value by its runtime type. An integral number
				// above 2147483647 throws OverflowException. A double is rounded to the nearest
				// integer with halves going to even, so 12.5 becomes 12 and 13.5 becomes 14. A
				// numeric string is parsed, a non-numeric one throws FormatException, and null
				// gives 0.
				info.price = Convert.ToInt32 (item["Price"]);
				// priceType, tier and type drive the branching below. profileType is only stored
				// and plays no part in choosing a bucket.
				info.priceType = item["priceType"].ToString();
				info.profileType = item["profileType"].ToString();
				info.tier = item["tier"].ToString();
				info.type = item["type"].ToString();

				// A fresh TierInfoClass holding only id and price is built for every product. It
				// is stored only when the key is absent from the chosen bucket; if the key is
				// already there, the stored object keeps its place, only its price changes, and
				// this one is dropped.
				TierInfoClass inf = new TierInfoClass();
				inf.id = info.id;
				inf.price = info.price;

				// The key is already present, so the indexer replaces the value under it instead
				// of adding one, and tierInfo's count does not change.
				tierInfo[key] = info;

				// Products priced in kohins go into one kohins bucket of their type and are
				// cleared from that type's four tokens buckets. A priceType other than "kohins" or
				// "tokens" leaves every bucket untouched, although tierInfo has already been
				// updated above.
				if(info.priceType == "kohins")
				{
					// Type "nave" maps to the Ship buckets. The types below map as skin to Skin,
					// pieza to Tracks, piezaN to TracksN, slot to Slot and environmentAsset to
					// EnvAsset, each with the same four tiers and the same update-then-remove
					// steps.
					if(info.type == "nave")
					{
						// Each tier branch updates or adds the key in its own bucket, then removes
						// it from the three other tiers of the same currency. A product moved from
						// rare to basic therefore leaves the rare list.
						if(info.tier == "basic")
						{
							// Assigning price through the indexer changes the object held in the
							// bucket, which requires the bucket's value type to be a reference
							// type. The stored object, with the id it already had, stays in place.
							if(tierInfoBasicShipKohins.ContainsKey (key))
							{
									tierInfoBasicShipKohins[key].price = info.price;
							}else{
								// Add is reached only after ContainsKey returned false, so it
								// cannot throw for a duplicate key.
								tierInfoBasicShipKohins.Add(key, inf);
							}
							// Example: a key held in tierInfoRareShipKohins that now arrives as
							// kohins, nave, basic is added to the basic bucket above and removed
							// from the rare bucket here. It ends up in exactly one kohins ship
							// bucket.
							if(tierInfoRareShipKohins.ContainsKey (key))tierInfoRareShipKohins.Remove(key);
							if(tierInfoSpecialShipKohins.ContainsKey (key))tierInfoSpecialShipKohins.Remove(key);
							if(tierInfoMysticShipKohins.ContainsKey (key))tierInfoMysticShipKohins.Remove(key);
						}else if(info.tier == "rare")
						{
							// Example: a key held in tierInfoBasicShipKohins at 100 that arrives
							// as kohins, nave, rare at 150 is added here as a new object with
							// price 150. Its basic copy is removed just below.
							if(tierInfoRareShipKohins.ContainsKey (key))
							{
									tierInfoRareShipKohins[key].price = info.price;
							}else{
								tierInfoRareShipKohins.Add(key, inf);
							}
							if(tierInfoBasicShipKohins.ContainsKey (key))tierInfoBasicShipKohins.Remove(key);
							if(tierInfoSpecialShipKohins.ContainsKey (key))tierInfoSpecialShipKohins.Remove(key);
							if(tierInfoMysticShipKohins.ContainsKey (key))tierInfoMysticShipKohins.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialShipKohins.ContainsKey (key))
							{
								tierInfoSpecialShipKohins[key].price = info.price;
							}else{
								tierInfoSpecialShipKohins.Add(key, inf);
							}
							if(tierInfoBasicShipKohins.ContainsKey (key))tierInfoBasicShipKohins.Remove(key);
							if(tierInfoRareShipKohins.ContainsKey (key))tierInfoRareShipKohins.Remove(key);
							if(tierInfoMysticShipKohins.ContainsKey (key))tierInfoMysticShipKohins.Remove(key);
						}else if(info.tier == "mystic")
						{
							if(tierInfoMysticShipKohins.ContainsKey (key))
							{
								tierInfoMysticShipKohins[key].price = info.price;
							}else{
								tierInfoMysticShipKohins.Add(key, inf);
							}
							if(tierInfoBasicShipKohins.ContainsKey (key))tierInfoBasicShipKohins.Remove(key);
							if(tierInfoRareShipKohins.ContainsKey (key))tierInfoRareShipKohins.Remove(key);
							if(tierInfoSpecialShipKohins.ContainsKey (key))tierInfoSpecialShipKohins.Remove(key);
						}

						// These removals run for every kohins nave product whatever its tier. Even
						// an unrecognised tier such as "epic", which updates no kohins bucket,
						// still takes the key out of all four ship tokens buckets. Example: a ship
						// listed at 500 in tierInfoBasicShipTokens that returns as kohins, nave,
						// rare at 300 ends up in tierInfoRareShipKohins at 300 and is gone from
						// the tokens bucket.
						if(tierInfoBasicShipTokens.ContainsKey (key))tierInfoBasicShipTokens.Remove(key);
						if(tierInfoRareShipTokens.ContainsKey (key))tierInfoRareShipTokens.Remove(key);
						if(tierInfoSpecialShipTokens.ContainsKey (key))tierInfoSpecialShipTokens.Remove(key);
						if(tierInfoMysticShipTokens.ContainsKey (key))tierInfoMysticShipTokens.Remove(key);
					}else if(info.type == "skin")
					{
						// The skin branches follow the ship pattern using the Skin buckets.
						// Buckets of other types are never touched, so a key whose type changes
						// from skin to nave stays in whichever skin bucket held it.
						if(info.tier == "basic")
						{
							if(tierInfoBasicSkinKohins.ContainsKey (key))
							{
								tierInfoBasicSkinKohins[key].price = info.price;
							}else{
								tierInfoBasicSkinKohins.Add(key, inf);
							}
							if(tierInfoRareSkinKohins.ContainsKey (key))tierInfoRareSkinKohins.Remove(key);
							if(tierInfoSpecialSkinKohins.ContainsKey (key))tierInfoSpecialSkinKohins.Remove(key);
							if(tierInfoMysticSkinKohins.ContainsKey (key))tierInfoMysticSkinKohins.Remove(key);
						}else if(info.tier == "rare")
						{
							if(tierInfoRareSkinKohins.ContainsKey (key))
							{
								tierInfoRareSkinKohins[key].price = info.price;
							}else{
								tierInfoRareSkinKohins.Add(key, inf);
							}
							if(tierInfoBasicSkinKohins.ContainsKey (key))tierInfoBasicSkinKohins.Remove(key);
							if(tierInfoSpecialSkinKohins.ContainsKey (key))tierInfoSpecialSkinKohins.Remove(key);
							if(tierInfoMysticSkinKohins.ContainsKey (key))tierInfoMysticSkinKohins.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialSkinKohins.ContainsKey (key))
							{
								tierInfoSpecialSkinKohins[key].price = info.price;
							}else{
								tierInfoSpecialSkinKohins.Add(key, inf);
							}
							if(tierInfoBasicSkinKohins.ContainsKey (key))tierInfoBasicSkinKohins.Remove(key);
							if(tierInfoRareSkinKohins.ContainsKey (key))tierInfoRareSkinKohins.Remove(key);
							if(tierInfoMysticSkinKohins.ContainsKey (key))tierInfoMysticSkinKohins.Remove(key);
						}else if(info.tier == "mystic")
						{
							if(tierInfoMysticSkinKohins.ContainsKey (key))
							{
								tierInfoMysticSkinKohins[key].price = info.price;
							}else{
								tierInfoMysticSkinKohins.Add(key, inf);
							}
							if(tierInfoBasicSkinKohins.ContainsKey (key))tierInfoBasicSkinKohins.Remove(key);
							if(tierInfoRareSkinKohins.ContainsKey (key))tierInfoRareSkinKohins.Remove(key);
							if(tierInfoSpecialSkinKohins.ContainsKey (key))tierInfoSpecialSkinKohins.Remove(key);
						}

						// Clears the key from the four Skin tokens buckets so a kohins skin is not
						// also listed under tokens.
						if(tierInfoBasicSkinTokens.ContainsKey (key))tierInfoBasicSkinTokens.Remove(key);
						if(tierInfoRareSkinTokens.ContainsKey (key))tierInfoRareSkinTokens.Remove(key);
						if(tierInfoSpecialSkinTokens.ContainsKey (key))tierInfoSpecialSkinTokens.Remove(key);
						if(tierInfoMysticSkinTokens.ContainsKey (key))tierInfoMysticSkinTokens.Remove(key);
					}else if(info.type == "pieza")
					{
						// The pieza type is stored in the Tracks buckets.
						if(info.tier == "basic")
						{
							if(tierInfoBasicTracksKohins.ContainsKey (key))
							{
								tierInfoBasicTracksKohins[key].price = info.price;
							}else{
								tierInfoBasicTracksKohins.Add(key, inf);
							}
							if(tierInfoRareTracksKohins.ContainsKey (key))tierInfoRareTracksKohins.Remove(key);
							if(tierInfoSpecialTracksKohins.ContainsKey (key))tierInfoSpecialTracksKohins.Remove(key);
							if(tierInfoMysticTracksKohins.ContainsKey (key))tierInfoMysticTracksKohins.Remove(key);
						}else if(info.tier == "rare")
						{
							if(tierInfoRareTracksKohins.ContainsKey (key))
							{
								tierInfoRareTracksKohins[key].price = info.price;
							}else{
								tierInfoRareTracksKohins.Add(key, inf);
							}
							if(tierInfoBasicTracksKohins.ContainsKey (key))tierInfoBasicTracksKohins.Remove(key);
							if(tierInfoSpecialTracksKohins.ContainsKey (key))tierInfoSpecialTracksKohins.Remove(key);
							if(tierInfoMysticTracksKohins.ContainsKey (key))tierInfoMysticTracksKohins.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialTracksKohins.ContainsKey (key))
							{
								tierInfoSpecialTracksKohins[key].price = info.price;
							}else{
								tierInfoSpecialTracksKohins.Add(key, inf);
							}
							if(tierInfoBasicTracksKohins.ContainsKey (key))tierInfoBasicTracksKohins.Remove(key);
							if(tierInfoRareTracksKohins.ContainsKey (key))tierInfoRareTracksKohins.Remove(key);
							if(tierInfoMysticTracksKohins.ContainsKey (key))tierInfoMysticTracksKohins.Remove(key);
						}else if(info.tier == "mystic")
						{
							if(tierInfoMysticTracksKohins.ContainsKey (key))
							{
								tierInfoMysticTracksKohins[key].price = info.price;
							}else{
								tierInfoMysticTracksKohins.Add(key, inf);
							}
							if(tierInfoBasicTracksKohins.ContainsKey (key))tierInfoBasicTracksKohins.Remove(key);
							if(tierInfoRareTracksKohins.ContainsKey (key))tierInfoRareTracksKohins.Remove(key);
							if(tierInfoSpecialTracksKohins.ContainsKey (key))tierInfoSpecialTracksKohins.Remove(key);
						}

						// Clears the key from the four Tracks tokens buckets, whichever tier
						// matched above.
						if(tierInfoBasicTracksTokens.ContainsKey (key))tierInfoBasicTracksTokens.Remove(key);
						if(tierInfoRareTracksTokens.ContainsKey (key))tierInfoRareTracksTokens.Remove(key);
						if(tierInfoSpecialTracksTokens.ContainsKey (key))tierInfoSpecialTracksTokens.Remove(key);
						if(tierInfoMysticTracksTokens.ContainsKey (key))tierInfoMysticTracksTokens.Remove(key);
					}else if(info.type == "piezaN")
					{
						// The piezaN type has its own TracksN buckets, separate from the Tracks
						// buckets used by pieza. A key that switches between these two types is
						// not removed from the buckets of its old type.
						if(info.tier == "basic")
						{
							if(tierInfoBasicTracksNKohins.ContainsKey (key))
							{
								tierInfoBasicTracksNKohins[key].price = info.price;
							}else{
								tierInfoBasicTracksNKohins.Add(key, inf);
							}
							if(tierInfoRareTracksNKohins.ContainsKey (key))tierInfoRareTracksNKohins.Remove(key);
							if(tierInfoSpecialTracksNKohins.ContainsKey (key))tierInfoSpecialTracksNKohins.Remove(key);
							if(tierInfoMysticTracksNKohins.ContainsKey (key))tierInfoMysticTracksNKohins.Remove(key);
						}else if(info.tier == "rare")
						{
							if(tierInfoRareTracksNKohins.ContainsKey (key))
							{
								tierInfoRareTracksNKohins[key].price = info.price;
							}else{
								tierInfoRareTracksNKohins.Add(key, inf);
							}
							if(tierInfoBasicTracksNKohins.ContainsKey (key))tierInfoBasicTracksNKohins.Remove(key);
							if(tierInfoSpecialTracksNKohins.ContainsKey (key))tierInfoSpecialTracksNKohins.Remove(key);
							if(tierInfoMysticTracksNKohins.ContainsKey (key))tierInfoMysticTracksNKohins.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialTracksNKohins.ContainsKey (key))
							{
								tierInfoSpecialTracksNKohins[key].price = info.price;
							}else{
								tierInfoSpecialTracksNKohins.Add(key, inf);
							}
							if(tierInfoBasicTracksNKohins.ContainsKey (key))tierInfoBasicTracksNKohins.Remove(key);
							if(tierInfoRareTracksNKohins.ContainsKey (key))tierInfoRareTracksNKohins.Remove(key);
							if(tierInfoMysticTracksNKohins.ContainsKey (key))tierInfoMysticTracksNKohins.Remove(key);
						}else if(info.tier == "mystic")
						{
							if(tierInfoMysticTracksNKohins.ContainsKey (key))
							{
								tierInfoMysticTracksNKohins[key].price = info.price;
							}else{
								tierInfoMysticTracksNKohins.Add(key, inf);
							}
							if(tierInfoBasicTracksNKohins.ContainsKey (key))tierInfoBasicTracksNKohins.Remove(key);
							if(tierInfoRareTracksNKohins.ContainsKey (key))tierInfoRareTracksNKohins.Remove(key);
							if(tierInfoSpecialTracksNKohins.ContainsKey (key))tierInfoSpecialTracksNKohins.Remove(key);
						}

						// Removes the key from all four TracksN tokens buckets.
						if(tierInfoBasicTracksNTokens.ContainsKey (key))tierInfoBasicTracksNTokens.Remove(key);
						if(tierInfoRareTracksNTokens.ContainsKey (key))tierInfoRareTracksNTokens.Remove(key);
						if(tierInfoSpecialTracksNTokens.ContainsKey (key))tierInfoSpecialTracksNTokens.Remove(key);
						if(tierInfoMysticTracksNTokens.ContainsKey (key))tierInfoMysticTracksNTokens.Remove(key);
					}else if(info.type == "slot")
					{
						// The slot type uses the Slot buckets, with the same per-tier update and
						// removal from the other three tiers.
						if(info.tier == "basic")
						{
							if(tierInfoBasicSlotKohins.ContainsKey (key))
							{
								tierInfoBasicSlotKohins[key].price = info.price;
							}else{
								tierInfoBasicSlotKohins.Add(key, inf);
							}
							if(tierInfoRareSlotKohins.ContainsKey (key))tierInfoRareSlotKohins.Remove(key);
							if(tierInfoSpecialSlotKohins.ContainsKey (key))tierInfoSpecialSlotKohins.Remove(key);
							if(tierInfoMysticSlotKohins.ContainsKey (key))tierInfoMysticSlotKohins.Remove(key);
						}else if(info.tier == "rare")
						{
							if(tierInfoRareSlotKohins.ContainsKey (key))
							{
								tierInfoRareSlotKohins[key].price = info.price;
							}else{
								tierInfoRareSlotKohins.Add(key, inf);
							}
							if(tierInfoBasicSlotKohins.ContainsKey (key))tierInfoBasicSlotKohins.Remove(key);
							if(tierInfoSpecialSlotKohins.ContainsKey (key))tierInfoSpecialSlotKohins.Remove(key);
							if(tierInfoMysticSlotKohins.ContainsKey (key))tierInfoMysticSlotKohins.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialSlotKohins.ContainsKey (key))
							{
								tierInfoSpecialSlotKohins[key].price = info.price;
							}else{
								tierInfoSpecialSlotKohins.Add(key, inf);
							}
							if(tierInfoBasicSlotKohins.ContainsKey (key))tierInfoBasicSlotKohins.Remove(key);
							if(tierInfoRareSlotKohins.ContainsKey (key))tierInfoRareSlotKohins.Remove(key);
							if(tierInfoMysticSlotKohins.ContainsKey (key))tierInfoMysticSlotKohins.Remove(key);
						}else if(info.tier == "mystic")
						{
							if(tierInfoMysticSlotKohins.ContainsKey (key))
							{
								tierInfoMysticSlotKohins[key].price = info.price;
							}else{
								tierInfoMysticSlotKohins.Add(key, inf);
							}
							if(tierInfoBasicSlotKohins.ContainsKey (key))tierInfoBasicSlotKohins.Remove(key);
							if(tierInfoRareSlotKohins.ContainsKey (key))tierInfoRareSlotKohins.Remove(key);
							if(tierInfoSpecialSlotKohins.ContainsKey (key))tierInfoSpecialSlotKohins.Remove(key);
						}

						// Clears the key from the four Slot tokens buckets, whichever kohins tier
						// matched.
						if(tierInfoBasicSlotTokens.ContainsKey (key))tierInfoBasicSlotTokens.Remove(key);
						if(tierInfoRareSlotTokens.ContainsKey (key))tierInfoRareSlotTokens.Remove(key);
						if(tierInfoSpecialSlotTokens.ContainsKey (key))tierInfoSpecialSlotTokens.Remove(key);
						if(tierInfoMysticSlotTokens.ContainsKey (key))tierInfoMysticSlotTokens.Remove(key);
					}else if(info.type == "environmentAsset")
					{
						// environmentAsset is the last type checked under kohins. A kohins product
						// of any other type updates no bucket at all.
						if(info.tier == "basic")
						{
							if(tierInfoBasicEnvAssetKohins.ContainsKey (key))
							{
								tierInfoBasicEnvAssetKohins[key].price = info.price;
							}else{
								tierInfoBasicEnvAssetKohins.Add(key, inf);
							}
							if(tierInfoRareEnvAssetKohins.ContainsKey (key))tierInfoRareEnvAssetKohins.Remove(key);
							if(tierInfoSpecialEnvAssetKohins.ContainsKey (key))tierInfoSpecialEnvAssetKohins.Remove(key);
							if(tierInfoMysticEnvAssetKohins.ContainsKey (key))tierInfoMysticEnvAssetKohins.Remove(key);
						}else if(info.tier == "rare")
						{
							if(tierInfoRareEnvAssetKohins.ContainsKey (key))
							{
								tierInfoRareEnvAssetKohins[key].price = info.price;
							}else{
								tierInfoRareEnvAssetKohins.Add(key, inf);
							}
							if(tierInfoBasicEnvAssetKohins.ContainsKey (key))tierInfoBasicEnvAssetKohins.Remove(key);
							if(tierInfoSpecialEnvAssetKohins.ContainsKey (key))tierInfoSpecialEnvAssetKohins.Remove(key);
							if(tierInfoMysticEnvAssetKohins.ContainsKey (key))tierInfoMysticEnvAssetKohins.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialEnvAssetKohins.ContainsKey (key))
							{
								tierInfoSpecialEnvAssetKohins[key].price = info.price;
							}else{
								tierInfoSpecialEnvAssetKohins.Add(key, inf);
							}
							if(tierInfoBasicEnvAssetKohins.ContainsKey (key))tierInfoBasicEnvAssetKohins.Remove(key);
							if(tierInfoRareEnvAssetKohins.ContainsKey (key))tierInfoRareEnvAssetKohins.Remove(key);
							if(tierInfoMysticEnvAssetKohins.ContainsKey (key))tierInfoMysticEnvAssetKohins.Remove(key);
						}else if(info.tier == "mystic")
						{
							if(tierInfoMysticEnvAssetKohins.ContainsKey (key))
							{
								tierInfoMysticEnvAssetKohins[key].price = info.price;
							}else{
								tierInfoMysticEnvAssetKohins.Add(key, inf);
							}
							if(tierInfoBasicEnvAssetKohins.ContainsKey (key))tierInfoBasicEnvAssetKohins.Remove(key);
							if(tierInfoRareEnvAssetKohins.ContainsKey (key))tierInfoRareEnvAssetKohins.Remove(key);
							if(tierInfoSpecialEnvAssetKohins.ContainsKey (key))tierInfoSpecialEnvAssetKohins.Remove(key);
						}

						// Clears the key from the four EnvAsset tokens buckets. For a kohins
						// product this is the last change before the loop moves on.
						if(tierInfoBasicEnvAssetTokens.ContainsKey (key))tierInfoBasicEnvAssetTokens.Remove(key);
						if(tierInfoRareEnvAssetTokens.ContainsKey (key))tierInfoRareEnvAssetTokens.Remove(key);
						if(tierInfoSpecialEnvAssetTokens.ContainsKey (key))tierInfoSpecialEnvAssetTokens.Remove(key);
						if(tierInfoMysticEnvAssetTokens.ContainsKey (key))tierInfoMysticEnvAssetTokens.Remove(key);
					}
				}else if(info.priceType == "tokens")
				{
					// Products priced in tokens mirror the kohins branch with the two bucket sets
					// swapped. The key is updated or added in a tokens bucket of its type and
					// tier, and removed from that type's four kohins buckets.
					if(info.type == "nave")
					{
						if(info.tier == "basic")
						{
							// Example: an entry already in tierInfoBasicShipTokens at 80 that
							// returns as tokens, nave, basic at 95 keeps its stored object, whose
							// price becomes 95. No new object is added.
							if(tierInfoBasicShipTokens.ContainsKey (key))
							{
								tierInfoBasicShipTokens[key].price = info.price;
							}else{
								tierInfoBasicShipTokens.Add(key, inf);
							}
							if(tierInfoRareShipTokens.ContainsKey (key))tierInfoRareShipTokens.Remove(key);
							if(tierInfoSpecialShipTokens.ContainsKey (key))tierInfoSpecialShipTokens.Remove(key);
							if(tierInfoMysticShipTokens.ContainsKey (key))tierInfoMysticShipTokens.Remove(key);
						}else if(info.tier == "rare")
						{
							if(tierInfoRareShipTokens.ContainsKey (key))
							{
								tierInfoRareShipTokens[key].price = info.price;
							}else{
								tierInfoRareShipTokens.Add(key, inf);
							}
							if(tierInfoBasicShipTokens.ContainsKey (key))tierInfoBasicShipTokens.Remove(key);
							if(tierInfoSpecialShipTokens.ContainsKey (key))tierInfoSpecialShipTokens.Remove(key);
							if(tierInfoMysticShipTokens.ContainsKey (key))tierInfoMysticShipTokens.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialShipTokens.ContainsKey (key))
							{
								tierInfoSpecialShipTokens[key].price = info.price;
							}else{
								tierInfoSpecialShipTokens.Add(key, inf);
							}
							if(tierInfoBasicShipTokens.ContainsKey (key))tierInfoBasicShipTokens.Remove(key);
							if(tierInfoRareShipTokens.ContainsKey (key))tierInfoRareShipTokens.Remove(key);
							if(tierInfoMysticShipTokens.ContainsKey (key))tierInfoMysticShipTokens.Remove(key);
						}else if(info.tier == "mystic")
						{
							if(tierInfoMysticShipTokens.ContainsKey (key))
							{
								tierInfoMysticShipTokens[key].price = info.price;
							}else{
								tierInfoMysticShipTokens.Add(key, inf);
							}
							if(tierInfoBasicShipTokens.ContainsKey (key))tierInfoBasicShipTokens.Remove(key);
							if(tierInfoRareShipTokens.ContainsKey (key))tierInfoRareShipTokens.Remove(key);
							if(tierInfoSpecialShipTokens.ContainsKey (key))tierInfoSpecialShipTokens.Remove(key);
						}

						// Clears the key from all four ship kohins buckets. Together with the
						// removals from the other tiers above, a recognised tokens nave product
						// ends up in exactly one of the eight ship buckets.
						if(tierInfoBasicShipKohins.ContainsKey (key))tierInfoBasicShipKohins.Remove(key);
						if(tierInfoRareShipKohins.ContainsKey (key))tierInfoRareShipKohins.Remove(key);
						if(tierInfoSpecialShipKohins.ContainsKey (key))tierInfoSpecialShipKohins.Remove(key);
						if(tierInfoMysticShipKohins.ContainsKey (key))tierInfoMysticShipKohins.Remove(key);
					}else if(info.type == "skin")
					{
						// Token-priced skins use the Skin tokens buckets, with the same tier
						// handling as the ship branch above.
						if(info.tier == "basic")
						{
							if(tierInfoBasicSkinTokens.ContainsKey (key))
							{
								tierInfoBasicSkinTokens[key].price = info.price;
							}else{
								tierInfoBasicSkinTokens.Add(key, inf);
							}
							if(tierInfoRareSkinTokens.ContainsKey (key))tierInfoRareSkinTokens.Remove(key);
							if(tierInfoSpecialSkinTokens.ContainsKey (key))tierInfoSpecialSkinTokens.Remove(key);
							if(tierInfoMysticSkinTokens.ContainsKey (key))tierInfoMysticSkinTokens.Remove(key);
						}else if(info.tier == "rare")
						{
							if(tierInfoRareSkinTokens.ContainsKey (key))
							{
								tierInfoRareSkinTokens[key].price = info.price;
							}else{
								tierInfoRareSkinTokens.Add(key, inf);
							}
							if(tierInfoBasicSkinTokens.ContainsKey (key))tierInfoBasicSkinTokens.Remove(key);
							if(tierInfoSpecialSkinTokens.ContainsKey (key))tierInfoSpecialSkinTokens.Remove(key);
							if(tierInfoMysticSkinTokens.ContainsKey (key))tierInfoMysticSkinTokens.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialSkinTokens.ContainsKey (key))
							{
								tierInfoSpecialSkinTokens[key].price = info.price;
							}else{
								tierInfoSpecialSkinTokens.Add(key, inf);
							}
							if(tierInfoBasicSkinTokens.ContainsKey (key))tierInfoBasicSkinTokens.Remove(key);
							if(tierInfoRareSkinTokens.ContainsKey (key))tierInfoRareSkinTokens.Remove(key);
							if(tierInfoMysticSkinTokens.ContainsKey (key))tierInfoMysticSkinTokens.Remove(key);
						}else if(info.tier == "mystic")
						{
							if(tierInfoMysticSkinTokens.ContainsKey (key))
							{
								tierInfoMysticSkinTokens[key].price = info.price;
							}else{
								tierInfoMysticSkinTokens.Add(key, inf);
							}
							if(tierInfoBasicSkinTokens.ContainsKey (key))tierInfoBasicSkinTokens.Remove(key);
							if(tierInfoRareSkinTokens.ContainsKey (key))tierInfoRareSkinTokens.Remove(key);
							if(tierInfoSpecialSkinTokens.ContainsKey (key))tierInfoSpecialSkinTokens.Remove(key);
						}

						// Takes the key out of the four Skin kohins buckets, including when the
						// tier string matched none of the four tiers.
						if(tierInfoBasicSkinKohins.ContainsKey (key))tierInfoBasicSkinKohins.Remove(key);
						if(tierInfoRareSkinKohins.ContainsKey (key))tierInfoRareSkinKohins.Remove(key);
						if(tierInfoSpecialSkinKohins.ContainsKey (key))tierInfoSpecialSkinKohins.Remove(key);
						if(tierInfoMysticSkinKohins.ContainsKey (key))tierInfoMysticSkinKohins.Remove(key);
					}else if(info.type == "pieza")
					{
						// Token-priced pieza products go to the Tracks tokens buckets.
						if(info.tier == "basic")
						{
							if(tierInfoBasicTracksTokens.ContainsKey (key))
							{
								tierInfoBasicTracksTokens[key].price = info.price;
							}else{
								tierInfoBasicTracksTokens.Add(key, inf);
							}
							if(tierInfoRareTracksTokens.ContainsKey (key))tierInfoRareTracksTokens.Remove(key);
							if(tierInfoSpecialTracksTokens.ContainsKey (key))tierInfoSpecialTracksTokens.Remove(key);
							if(tierInfoMysticTracksTokens.ContainsKey (key))tierInfoMysticTracksTokens.Remove(key);
						}else if(info.tier == "rare")
						{
							if(tierInfoRareTracksTokens.ContainsKey (key))
							{
								tierInfoRareTracksTokens[key].price = info.price;
							}else{
								tierInfoRareTracksTokens.Add(key, inf);
							}
							if(tierInfoBasicTracksTokens.ContainsKey (key))tierInfoBasicTracksTokens.Remove(key);
							if(tierInfoSpecialTracksTokens.ContainsKey (key))tierInfoSpecialTracksTokens.Remove(key);
							if(tierInfoMysticTracksTokens.ContainsKey (key))tierInfoMysticTracksTokens.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialTracksTokens.ContainsKey (key))
							{
								tierInfoSpecialTracksTokens[key].price = info.price;
							}else{
								tierInfoSpecialTracksTokens.Add(key, inf);
							}
							if(tierInfoBasicTracksTokens.ContainsKey (key))tierInfoBasicTracksTokens.Remove(key);
							if(tierInfoRareTracksTokens.ContainsKey (key))tierInfoRareTracksTokens.Remove(key);
							if(tierInfoMysticTracksTokens.ContainsKey (key))tierInfoMysticTracksTokens.Remove(key);
						}else if(info.tier == "mystic")
						{
							if(tierInfoMysticTracksTokens.ContainsKey (key))
							{
								tierInfoMysticTracksTokens[key].price = info.price;
							}else{
								tierInfoMysticTracksTokens.Add(key, inf);
							}
							if(tierInfoBasicTracksTokens.ContainsKey (key))tierInfoBasicTracksTokens.Remove(key);
							if(tierInfoRareTracksTokens.ContainsKey (key))tierInfoRareTracksTokens.Remove(key);
							if(tierInfoSpecialTracksTokens.ContainsKey (key))tierInfoSpecialTracksTokens.Remove(key);
						}

						// Removes any Tracks kohins listing of the key, so switching a pieza
						// product from kohins to tokens moves it instead of duplicating it.
						if(tierInfoBasicTracksKohins.ContainsKey (key))tierInfoBasicTracksKohins.Remove(key);
						if(tierInfoRareTracksKohins.ContainsKey (key))tierInfoRareTracksKohins.Remove(key);
						if(tierInfoSpecialTracksKohins.ContainsKey (key))tierInfoSpecialTracksKohins.Remove(key);
						if(tierInfoMysticTracksKohins.ContainsKey (key))tierInfoMysticTracksKohins.Remove(key);
					}else if(info.type == "piezaN")
					{
						// Token-priced piezaN products go to the TracksN tokens buckets. The
						// Tracks buckets used by pieza are not touched here.
						if(info.tier == "basic")
						{
							if(tierInfoBasicTracksNTokens.ContainsKey (key))
							{
								tierInfoBasicTracksNTokens[key].price = info.price;
							}else{
								tierInfoBasicTracksNTokens.Add(key, inf);
							}
							if(tierInfoRareTracksNTokens.ContainsKey (key))tierInfoRareTracksNTokens.Remove(key);
							if(tierInfoSpecialTracksNTokens.ContainsKey (key))tierInfoSpecialTracksNTokens.Remove(key);
							if(tierInfoMysticTracksNTokens.ContainsKey (key))tierInfoMysticTracksNTokens.Remove(key);
						}else if(info.tier == "rare")
						{
							if(tierInfoRareTracksNTokens.ContainsKey (key))
							{
								tierInfoRareTracksNTokens[key].price = info.price;
							}else{
								tierInfoRareTracksNTokens.Add(key, inf);
							}
							if(tierInfoBasicTracksNTokens.ContainsKey (key))tierInfoBasicTracksNTokens.Remove(key);
							if(tierInfoSpecialTracksNTokens.ContainsKey (key))tierInfoSpecialTracksNTokens.Remove(key);
							if(tierInfoMysticTracksNTokens.ContainsKey (key))tierInfoMysticTracksNTokens.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialTracksNTokens.ContainsKey (key))
							{
								tierInfoSpecialTracksNTokens[key].price = info.price;
							}else{
								tierInfoSpecialTracksNTokens.Add(key, inf);
							}
							if(tierInfoBasicTracksNTokens.ContainsKey (key))tierInfoBasicTracksNTokens.Remove(key);
							if(tierInfoRareTracksNTokens.ContainsKey (key))tierInfoRareTracksNTokens.Remove(key);
							if(tierInfoMysticTracksNTokens.ContainsKey (key))tierInfoMysticTracksNTokens.Remove(key);
						}else if(info.tier == "mystic")
						{
							if(tierInfoMysticTracksNTokens.ContainsKey (key))
							{
								tierInfoMysticTracksNTokens[key].price = info.price;
							}else{
								tierInfoMysticTracksNTokens.Add(key, inf);
							}
							if(tierInfoBasicTracksNTokens.ContainsKey (key))tierInfoBasicTracksNTokens.Remove(key);
							if(tierInfoRareTracksNTokens.ContainsKey (key))tierInfoRareTracksNTokens.Remove(key);
							if(tierInfoSpecialTracksNTokens.ContainsKey (key))tierInfoSpecialTracksNTokens.Remove(key);
						}

						// Clears the key from the four TracksN kohins buckets.
						if(tierInfoBasicTracksNKohins.ContainsKey (key))tierInfoBasicTracksNKohins.Remove(key);
						if(tierInfoRareTracksNKohins.ContainsKey (key))tierInfoRareTracksNKohins.Remove(key);
						if(tierInfoSpecialTracksNKohins.ContainsKey (key))tierInfoSpecialTracksNKohins.Remove(key);
						if(tierInfoMysticTracksNKohins.ContainsKey (key))tierInfoMysticTracksNKohins.Remove(key);
					}else if(info.type == "slot")
					{
						// Token-priced slot products go to the Slot tokens buckets.
						if(info.tier == "basic")
						{
							if(tierInfoBasicSlotTokens.ContainsKey (key))
							{
								tierInfoBasicSlotTokens[key].price = info.price;
							}else{
								tierInfoBasicSlotTokens.Add(key, inf);
							}
							if(tierInfoRareSlotTokens.ContainsKey (key))tierInfoRareSlotTokens.Remove(key);
							if(tierInfoSpecialSlotTokens.ContainsKey (key))tierInfoSpecialSlotTokens.Remove(key);
							if(tierInfoMysticSlotTokens.ContainsKey (key))tierInfoMysticSlotTokens.Remove(key);
						}else if(info.tier == "rare")
						{
							if(tierInfoRareSlotTokens.ContainsKey (key))
							{
								tierInfoRareSlotTokens[key].price = info.price;
							}else{
								tierInfoRareSlotTokens.Add(key, inf);
							}
							if(tierInfoBasicSlotTokens.ContainsKey (key))tierInfoBasicSlotTokens.Remove(key);
							if(tierInfoSpecialSlotTokens.ContainsKey (key))tierInfoSpecialSlotTokens.Remove(key);
							if(tierInfoMysticSlotTokens.ContainsKey (key))tierInfoMysticSlotTokens.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialSlotTokens.ContainsKey (key))
							{
								tierInfoSpecialSlotTokens[key].price = info.price;
							}else{
								tierInfoSpecialSlotTokens.Add(key, inf);
							}
							if(tierInfoBasicSlotTokens.ContainsKey (key))tierInfoBasicSlotTokens.Remove(key);
							if(tierInfoRareSlotTokens.ContainsKey (key))tierInfoRareSlotTokens.Remove(key);
							if(tierInfoMysticSlotTokens.ContainsKey (key))tierInfoMysticSlotTokens.Remove(key);
						}else if(info.tier == "mystic")
						{
							if(tierInfoMysticSlotTokens.ContainsKey (key))
							{
								tierInfoMysticSlotTokens[key].price = info.price;
							}else{
								tierInfoMysticSlotTokens.Add(key, inf);
							}
							if(tierInfoBasicSlotTokens.ContainsKey (key))tierInfoBasicSlotTokens.Remove(key);
							if(tierInfoRareSlotTokens.ContainsKey (key))tierInfoRareSlotTokens.Remove(key);
							if(tierInfoSpecialSlotTokens.ContainsKey (key))tierInfoSpecialSlotTokens.Remove(key);
						}

						// Clears the key from the four Slot kohins buckets.
						if(tierInfoBasicSlotKohins.ContainsKey (key))tierInfoBasicSlotKohins.Remove(key);
						if(tierInfoRareSlotKohins.ContainsKey (key))tierInfoRareSlotKohins.Remove(key);
						if(tierInfoSpecialSlotKohins.ContainsKey (key))tierInfoSpecialSlotKohins.Remove(key);
						if(tierInfoMysticSlotKohins.ContainsKey (key))tierInfoMysticSlotKohins.Remove(key);
					}else if(info.type == "environmentAsset")
					{
						// Token-priced environmentAsset products go to the EnvAsset tokens
						// buckets. A tokens product of any other type changes no bucket.
						if(info.tier == "basic")
						{
							if(tierInfoBasicEnvAssetTokens.ContainsKey (key))
							{
								tierInfoBasicEnvAssetTokens[key].price = info.price;
							}else{
								tierInfoBasicEnvAssetTokens.Add(key, inf);
							}
							if(tierInfoRareEnvAssetTokens.ContainsKey (key))tierInfoRareEnvAssetTokens.Remove(key);
							if(tierInfoSpecialEnvAssetTokens.ContainsKey (key))tierInfoSpecialEnvAssetTokens.Remove(key);
							if(tierInfoMysticEnvAssetTokens.ContainsKey (key))tierInfoMysticEnvAssetTokens.Remove(key);
						}else if(info.tier == "rare")
						{
							if(tierInfoRareEnvAssetTokens.ContainsKey (key))
							{
								tierInfoRareEnvAssetTokens[key].price = info.price;
							}else{
								tierInfoRareEnvAssetTokens.Add(key, inf);
							}
							if(tierInfoBasicEnvAssetTokens.ContainsKey (key))tierInfoBasicEnvAssetTokens.Remove(key);
							if(tierInfoSpecialEnvAssetTokens.ContainsKey (key))tierInfoSpecialEnvAssetTokens.Remove(key);
							if(tierInfoMysticEnvAssetTokens.ContainsKey (key))tierInfoMysticEnvAssetTokens.Remove(key);
						}else if(info.tier == "special")
						{
							if(tierInfoSpecialEnvAssetTokens.ContainsKey (key))
							{
								tierInfoSpecialEnvAssetTokens[key].price = info.price;
							}else{
								tierInfoSpecialEnvAssetTokens.Add(key, inf);
							}
							if(tierInfoBasicEnvAssetTokens.ContainsKey (key))tierInfoBasicEnvAssetTokens.Remove(key);
							if(tierInfoRareEnvAssetTokens.ContainsKey (key))tierInfoRareEnvAssetTokens.Remove(key);
							if(tierInfoMysticEnvAssetTokens.ContainsKey (key))tierInfoMysticEnvAssetTokens.Remove(key);
						}else if(info.tier == "mystic")
						{
							// Mystic is the last tier tested. Like every tier branch, it leaves
							// the other currency's buckets to the removals that follow the tier
							// chain.
							if(tierInfoMysticEnvAssetTokens.ContainsKey (key))
							{
								tierInfoMysticEnvAssetTokens[key].price = info.price;
							}else{
								tierInfoMysticEnvAssetTokens.Add(key, inf);
							}
							if(tierInfoBasicEnvAssetTokens.ContainsKey (key))tierInfoBasicEnvAssetTokens.Remove(key);
							if(tierInfoRareEnvAssetTokens.ContainsKey (key))tierInfoRareEnvAssetTokens.Remove(key);
							if(tierInfoSpecialEnvAssetTokens.ContainsKey (key))tierInfoSpecialEnvAssetTokens.Remove(key);
						}

						// Clears the key from the four EnvAsset kohins buckets. This is the final
						// step for a product, after which the loop moves to the next entry.
						if(tierInfoBasicEnvAssetKohins.ContainsKey (key))tierInfoBasicEnvAssetKohins.Remove(key);
						if(tierInfoRareEnvAssetKohins.ContainsKey (key))tierInfoRareEnvAssetKohins.Remove(key);
						if(tierInfoSpecialEnvAssetKohins.ContainsKey (key))tierInfoSpecialEnvAssetKohins.Remove(key);
						if(tierInfoMysticEnvAssetKohins.ContainsKey (key))tierInfoMysticEnvAssetKohins.Remove(key);
					}
				}
			}
		}
	}
}
