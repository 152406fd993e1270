/*
 * Shows or hides a five-card daily reward panel based on how long ago the player last got a daily
 * award, and fills the cards for the current point in the streak. checkDailyRewards runs from
 * Start, or after the delay in showDailysDelay. It reads the last award date and the award count
 * from UserInfoManager's player info and compares them with the local clock. After two or more
 * days it resets the count and the bonus flag, and once the next award reaches five it sets the
 * bonus flag and reports an achievement. It then turns the next award number into a card position
 * from 1 to 5 and hands it to updateGUIRewards, which sets each card's selection flags, titles,
 * buttons and percentage labels.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

/// <summary>
/// Every SetActive call here shows or hides the GameObject this component is attached to, so the
/// component must sit on the panel object itself.
/// </summary>
public class DailyBonus : MonoBehaviour {

	/// <summary>
	/// The five cards in order. Each needs a child named after the card plus "Quad" holding
	/// TodayTitle and DayTitle text meshes, and CoinIcon (with CoinIconQuad/Amount) and ClaimButton
	/// children. day1 to day4 also need CoinIconXL, while day5 needs Coin&amp;TokenIconXL,
	/// TokenIcon and VideoButton instead.
	/// </summary>
	public GameObject day1;
	public GameObject day2;
	public GameObject day3;
	public GameObject day4;
	public GameObject day5;

	private bool neverDaily = true;

	// The panel is part of the menu: it decides when the menu opens whether to show.
	void Start () {
		checkDailyRewards ();
	}

	/// <summary>
	/// Hides the panel at once, then runs the check again after the given number of seconds, and
	/// that check may show the panel again. It must be started as a coroutine, since calling it
	/// directly only creates the iterator and runs none of its body.
	/// </summary>
	public IEnumerator showDailysDelay (float time)
	{
		gameObject.SetActive (false);
		// WaitForSeconds counts scaled time, so the delay stretches when Time.timeScale is lowered
		// and does not end while it is 0.
		yield return new WaitForSeconds (time);
		checkDailyRewards ();
	}

	/// <summary>
	/// Checks the daily rewards.
	/// </summary>
	public void checkDailyRewards()
	{

		// The stored date is a string parsed with Convert.ToDateTime in the current culture, so it
		// must be in a format that culture reads, or a FormatException is thrown. A null string
		// gives DateTime.MinValue, which makes the gap huge and takes the reset path below.
		DateTime Pfecha = Convert.ToDateTime (UserInfoManager.Instance.GetPlayerInfo ().dateLastDailyAward);
		// Subtract ignores DateTimeKind, so a stored date that is not local time would shift the
		// gap by the UTC offset.
		DateTime Dfecha = DateTime.Now;
		TimeSpan Diferencia = Dfecha.Subtract (Pfecha);
		// TotalDays is fractional, so a gap of 36 hours gives 1.5: the panel shows and the streak
		// is kept. A clock set back gives a negative value, which counts as less than one day.
		double diasEntreFechas = Diferencia.TotalDays;

		/// Ya tiene recompensa diaria
		if (diasEntreFechas < 1 && UserInfoManager.Instance.GetPlayerInfo ().numDailyAwards > 0) {
			// Hidden only when less than a day has passed and at least one award was claimed
			// before. With a count of zero the panel shows even right after the stored date, so a
			// player with no awards sees day 1.
			gameObject.SetActive (false);
		} 

		// Ya paso mas de un día del tiempo que habia reclamado
		else {

			// A gap of two days or more breaks the streak, so the count goes back to 0 and the
			// bonus flag to false before the panel is filled. With a gap between one and two days,
			// the count is kept and the streak goes on.
			if (diasEntreFechas >= 2) {
				// Reseteo de valores
				/// Reinicio las recompencas diarias si deja pasar muchos días para obtener su siguiente premio (reinicia desde el día 1)
				UserInfoManager.Instance.UpdateNumDailyAward (UserInfoManager.Instance.GetPlayerInfo ().name, 0);

				/// Reinicio el +50 %
				UserInfoManager.Instance.UpdateSuperDailyAward (UserInfoManager.Instance.GetPlayerInfo ().name, false);
			}

			gameObject.SetActive (true);

			// Mostrar recompensa correcta
			int tmp = UserInfoManager.Instance.GetPlayerInfo ().numDailyAwards;
			// tmp is the number of the award about to be offered, counting from 1. It is read
			// after any reset above, so it follows whatever GetPlayerInfo returns at that moment.
			tmp += 1;

			// Reached on the fifth award in a row and on every later one, so the bonus flag and
			// the achievement progress of 100 are set again on each such visit, not only the first
			// time.
			if (tmp >= 5) {
				/// Establezco el 50% a true si consigue 5 días sin fallar
				UserInfoManager.Instance.UpdateSuperDailyAward (UserInfoManager.Instance.GetPlayerInfo ().name, true);
				// SceneManager.Instance.socialPlay must be non-null here. Otherwise the exception
				// comes after the panel was shown and the flag written, and the cards are never
				// filled.
				SceneManager.Instance.socialPlay.UpdateAchievementProgress (SceneManager.Instance.socialPlay._DAILY_5, 100);
			}

			// Integer division gives the number of full five-award cycles: tmp 12 gives 2.
			// Mathf.Abs leaves a non-negative result unchanged.
			int multiplicador = Mathf.Abs (tmp / 5);
			// Above five, whole cycles are taken off to get the card position. tmp 7 gives 7 - 5 =
			// 2, tmp 12 gives 12 - 10 = 2, and tmp 10 gives 10 - 10 = 0, which updateGUIRewards
			// treats like 5. Five itself is not wrapped and reaches the day-5 branch directly.
			if (tmp > 5) {
				updateGUIRewards (tmp - (multiplicador * 5));
			} else {
				// tmp from 1 to 5 is already the card position.
				updateGUIRewards (tmp);
			}
		}
	}

	/// <summary>
	/// Updates the GUI rewards.
	/// </summary>
	private void updateGUIRewards (int actualDay)
	{

		// Read after checkDailyRewards has made its update calls, so the labels at the end reflect
		// the flag as GetPlayerInfo returns it now, including a value set on the fifth award.
		bool bonusSuper = UserInfoManager.Instance.GetPlayerInfo ().superDailyAward;

		// Each branch marks card actualDay as today: only that card gets isSelected on its root,
		// the text 332 in TodayTitle and an active ClaimButton. Cards before it keep their coin
		// icons selected, and cards after it have them cleared. Values outside 0 to 5 match no
		// branch, so only the percentage labels at the end change.
		if (actualDay == 1) {

			// valor is the overall award number, not the card position, so the DayTitle numbers
			// keep rising past five. With numDailyAwards 5, tmp is 6 and the position is 1, so the
			// cards read 6 to 10.
			int valor = UserInfoManager.Instance.GetPlayerInfo ().numDailyAwards + 1;

			day1.GetComponent<ButtonScriptQuad> ().isSelected = true;
			// FindChild looks only among direct children by name. A missing child returns null,
			// the chained call throws, and the cards after it stay as they were.
			day1.transform.FindChild (day1.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (332);
			// DayTitle holds the localized text 381, a space, then the award number for that card.
			day1.transform.FindChild (day1.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + valor;
			day1.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day1.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			// Only today's card gets an active ClaimButton. Every branch turns the other four off
			// explicitly.
			day1.transform.FindChild ("ClaimButton").gameObject.SetActive (true);
	
			// Cards after today are cleared explicitly, because these objects keep whatever an
			// earlier call or the scene set on them.
			day2.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day2.transform.FindChild (day2.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day2.transform.FindChild (day2.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor + 1);
			day2.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day2.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day2.transform.FindChild ("ClaimButton").gameObject.SetActive (false);

			day3.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day3.transform.FindChild (day3.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day3.transform.FindChild (day3.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor + 2);
			day3.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day3.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day3.transform.FindChild ("ClaimButton").gameObject.SetActive (false);

			day4.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day4.transform.FindChild (day4.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day4.transform.FindChild (day4.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor + 3);
			day4.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day4.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day4.transform.FindChild ("ClaimButton").gameObject.SetActive (false);

			day5.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild (day5.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day5.transform.FindChild (day5.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor + 4);
			// Day 5 has Coin&TokenIconXL and an extra TokenIcon in place of CoinIconXL, so its
			// lookups differ from the other four cards.
			day5.transform.FindChild ("Coin&TokenIconXL").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("TokenIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("ClaimButton").gameObject.SetActive (false);

			// VideoButton is turned off in the branches for positions 1 to 4 and turned on only in
			// the day-5 branch.
			day5.transform.FindChild ("VideoButton").gameObject.SetActive (false);

		}else if (actualDay == 2) {
			
			int valor = UserInfoManager.Instance.GetPlayerInfo ().numDailyAwards + 1;
			
			day1.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day1.transform.FindChild (day1.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			// Earlier cards count back from valor. With numDailyAwards 6, tmp is 7, the position
			// is 2 and valor is 7, so day1 reads 6 and day2 reads 7.
			day1.transform.FindChild (day1.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor-1);
			// A past card has its coin icons selected while its root is not. That separates it
			// from today's card, which has both, and from later cards, which have neither.
			day1.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day1.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day1.transform.FindChild ("ClaimButton").gameObject.SetActive (false);

			day2.GetComponent<ButtonScriptQuad> ().isSelected = true;
			day2.transform.FindChild (day2.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (332);
			day2.transform.FindChild (day2.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + valor;
			day2.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day2.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day2.transform.FindChild ("ClaimButton").gameObject.SetActive (true);
			
			day3.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day3.transform.FindChild (day3.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day3.transform.FindChild (day3.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor + 1);
			day3.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day3.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day3.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day4.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day4.transform.FindChild (day4.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day4.transform.FindChild (day4.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor + 2);
			day4.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day4.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day4.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day5.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild (day5.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day5.transform.FindChild (day5.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor + 3);
			day5.transform.FindChild ("Coin&TokenIconXL").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("TokenIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day5.transform.FindChild ("VideoButton").gameObject.SetActive (false);
			
		}
		else if (actualDay == 3) {

			// The same layout shifted one card on: day1 and day2 show valor - 2 and valor - 1,
			// day3 is today, and day4 and day5 show valor + 1 and valor + 2.
			int valor = UserInfoManager.Instance.GetPlayerInfo ().numDailyAwards + 1;

			day1.transform.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day1.transform.FindChild (day1.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day1.transform.FindChild (day1.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor-2);
			day1.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day1.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day1.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day2.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day2.transform.FindChild (day2.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day2.transform.FindChild (day2.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor-1);
			day2.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day2.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day2.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day3.GetComponent<ButtonScriptQuad> ().isSelected = true;
			day3.transform.FindChild (day3.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (332);
			day3.transform.FindChild (day3.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + valor;
			day3.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day3.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day3.transform.FindChild ("ClaimButton").gameObject.SetActive (true);
			
			day4.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day4.transform.FindChild (day4.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day4.transform.FindChild (day4.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor + 1);
			day4.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day4.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day4.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day5.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild (day5.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day5.transform.FindChild (day5.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor + 2);
			day5.transform.FindChild ("Coin&TokenIconXL").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("TokenIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day5.transform.FindChild ("VideoButton").gameObject.SetActive (false);
		}

		else if (actualDay == 4) {

			// day1 to day3 show valor - 3 to valor - 1, day4 is today, and day5 shows valor + 1
			// with its icons, claim and video buttons off.
			int valor = UserInfoManager.Instance.GetPlayerInfo ().numDailyAwards + 1;

			day1.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day1.transform.FindChild (day1.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day1.transform.FindChild (day1.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor-3);
			day1.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day1.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day1.transform.FindChild ("ClaimButton").gameObject.SetActive (false);

			day2.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day2.transform.FindChild (day2.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day2.transform.FindChild (day2.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor-2);
			day2.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day2.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day2.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day3.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day3.transform.FindChild (day3.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day3.transform.FindChild (day3.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor-1);
			day3.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day3.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day3.transform.FindChild ("ClaimButton").gameObject.SetActive (false);

			day4.GetComponent<ButtonScriptQuad> ().isSelected = true;
			day4.transform.FindChild (day4.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (332);
			day4.transform.FindChild (day4.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + valor;
			day4.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day4.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day4.transform.FindChild ("ClaimButton").gameObject.SetActive (true);
			
			day5.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild (day5.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day5.transform.FindChild (day5.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor + 1);
			day5.transform.FindChild ("Coin&TokenIconXL").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("TokenIcon").GetComponent<ButtonScriptQuad> ().isSelected = false;
			day5.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day5.transform.FindChild ("VideoButton").gameObject.SetActive (false);
		}

		else if (actualDay == 5 || actualDay == 0) {

			// Position 0 comes from a tmp that is a multiple of five above five, such as 10 or 15,
			// and gets the same layout as 5: day5 is today and day1 to day4 count back from valor.
			int valor = UserInfoManager.Instance.GetPlayerInfo ().numDailyAwards + 1;

			day1.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day1.transform.FindChild (day1.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			// With numDailyAwards 9, tmp is 10, the position is 0 and valor is 10, so day1 reads 6
			// and day5 reads 10.
			day1.transform.FindChild (day1.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor-4);
			day1.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day1.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day1.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day2.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day2.transform.FindChild (day2.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day2.transform.FindChild (day2.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor-3);
			day2.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day2.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day2.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day3.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day3.transform.FindChild (day3.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day3.transform.FindChild (day3.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor-2);
			day3.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day3.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day3.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			day4.GetComponent<ButtonScriptQuad> ().isSelected = false;
			day4.transform.FindChild (day4.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = "";
			day4.transform.FindChild (day4.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + (valor-1);
			day4.transform.FindChild ("CoinIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day4.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day4.transform.FindChild ("ClaimButton").gameObject.SetActive (false);
			
			// Only this branch turns on day5's root selection, its XL, coin and token icons, its
			// claim button and its VideoButton.
			day5.GetComponent<ButtonScriptQuad> ().isSelected = true;
			day5.transform.FindChild (day5.name + "Quad").transform.FindChild ("TodayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (332);
			day5.transform.FindChild ("Coin&TokenIconXL").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day5.transform.FindChild (day5.name + "Quad").transform.FindChild ("DayTitle").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (381) + " " + valor;
			day5.transform.FindChild ("CoinIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day5.transform.FindChild ("TokenIcon").GetComponent<ButtonScriptQuad> ().isSelected = true;
			day5.transform.FindChild ("ClaimButton").gameObject.SetActive (true);
			
			day5.transform.FindChild ("VideoButton").gameObject.SetActive (true);
		}

		// The percentage labels are written on every call, whichever branch ran. With the bonus
		// flag, all five read +50 %; without it, they rise from +20 % on day1 to +50 % on day4 and
		// day5.
		if (bonusSuper) {
			day1.transform.FindChild ("CoinIcon").FindChild ("CoinIconQuad").FindChild ("Amount").GetComponent<TextMesh>().text = "+50 %";
			day2.transform.FindChild ("CoinIcon").FindChild ("CoinIconQuad").FindChild ("Amount").GetComponent<TextMesh>().text = "+50 %";
			day3.transform.FindChild ("CoinIcon").FindChild ("CoinIconQuad").FindChild ("Amount").GetComponent<TextMesh>().text = "+50 %";
			day4.transform.FindChild ("CoinIcon").FindChild ("CoinIconQuad").FindChild ("Amount").GetComponent<TextMesh>().text = "+50 %";
			day5.transform.FindChild ("CoinIcon").FindChild ("CoinIconQuad").FindChild ("Amount").GetComponent<TextMesh>().text = "+50 %";
		} else {
			day1.transform.FindChild ("CoinIcon").FindChild ("CoinIconQuad").FindChild ("Amount").GetComponent<TextMesh>().text = "+20 %";
			day2.transform.FindChild ("CoinIcon").FindChild ("CoinIconQuad").FindChild ("Amount").GetComponent<TextMesh>().text = "+30 %";
			day3.transform.FindChild ("CoinIcon").FindChild ("CoinIconQuad").FindChild ("Amount").GetComponent<TextMesh>().text = "+40 %";
			day4.transform.FindChild ("CoinIcon").FindChild ("CoinIconQuad").FindChild ("Amount").GetComponent<TextMesh>().text = "+50 %";
			day5.transform.FindChild ("CoinIcon").FindChild ("CoinIconQuad").FindChild ("Amount").GetComponent<TextMesh>().text = "+50 %";
		}

	}
}
