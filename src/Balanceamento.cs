/*
 * Builds an in-game tuning panel with Unity's immediate-mode GUI, so a designer can change the
 * gameplay numbers of one PlayerController at runtime and save or load them as JSON. OnGUI draws a
 * player picker and a row of screen toggles, then hands a vertical start position to the one menu
 * method that matches the open screen. Each menu draws rows of minus, value and plus controls that
 * write straight into the selected controller's info objects. Attack records go through a shared
 * editor that returns the edited record, which the caller stores back into the same slot. SaveJson
 * turns the same fields into nested JSON written to a text file, and the static
 * FillControllerFromJson reads a parsed Hashtable of that shape back into a controller. The key
 * strings in the writer and the reader must match exactly, because a key the reader does not find
 * is skipped without any error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour, so Unity calls OnGUI on it while the component is enabled. All editing state
/// lives in the private fields below and carries over from one OnGUI call to the next.
/// </summary>
public class Balanceamento : MonoBehaviour {

	/// <summary>
	/// NONE is the first member, so it is the default value of enum_currentScreen: no detail menu
	/// is drawn until one of the screen buttons is pressed. The other members each map to one menu
	/// method in the switch at the end of OnGUI.
	/// </summary>
	public enum SCREEN {NONE, BASIC_ACTIONS, LIFE, DAMAGE, GRAB, JUMP, MOVEMENT, COMBOS};
	/// <summary>
	/// Picks which of the four basic attack records BasicActionsMenu passes to the attack editor.
	/// NONE, the default, shows only the four selector buttons.
	/// </summary>
	public enum BASIC_ACTIONS_MENUS {NONE, PUNCH, KICK, JUMP_ATTACK, BLITZ};
	/// <summary>
	/// Picks which of the three grab attack records GrabMenu passes to the attack editor. NONE, the
	/// default, shows no editor below the grab buttons.
	/// </summary>
	public enum GRAB_MENUS {NONE, NORMAL_PUNCH, THROW_FORWARD, THROW_BACK};

	/// <summary>
	/// Stays null until a player button is clicked. OnGUI returns early while it is null, so every
	/// menu method and SaveJson can use it without checking.
	/// </summary>
	private PlayerController controller_currentPlayer;

	/// <summary>
	/// A single flag shared by every attack editor. Opening the direction list in one record leaves
	/// it open when another record is shown.
	/// </summary>
	private bool b_showDirections = false;

	/// <summary>
	/// The screen whose menu is drawn under the top rows. Changing players does not reset it, so
	/// the same screen stays open for the new player.
	/// </summary>
	private SCREEN enum_currentScreen;
	/// <summary>
	/// Remembers the open basic-attack editor even after the screen is switched away and back.
	/// </summary>
	private BASIC_ACTIONS_MENUS enum_currentBasicActionsMenu;
	/// <summary>
	/// Remembers the open grab-attack editor in the same way, independent of
	/// enum_currentBasicActionsMenu.
	/// </summary>
	private GRAB_MENUS enum_currentGrabMenu;
	/// <summary>
	/// Index into the selected player's combo list. It is reset to 0 whenever a player is chosen,
	/// because an index from one player's list may not exist in another's.
	/// </summary>
	private int i_currentComboList = 0;
	/// <summary>
	/// Index of the move inside the chosen combo. Changing the combo index does not reset it, so
	/// ComboMenu checks it against the current combo's move count before use.
	/// </summary>
	private int i_currentMoveInComboList = 0;

	/// <summary>
	/// Public, so it is filled in the Unity Inspector. The list order sets the order of the player
	/// buttons from left to right.
	/// </summary>
	public List<PlayerController> list_balancePlayers = new List<PlayerController> ();

	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event, so the whole panel is
	/// rebuilt on every call from the fields alone. GUI.Button returns true only during the event
	/// that completes a click, so each click changes a value once. The y position is built up row
	/// by row and handed on to the menu methods.
	/// </summary>
	void OnGUI () {
	
		// Shared layout constants: every control in a row moves x forward by width plus margin,
		// 120 + 2 = 122, and every row moves y down by height plus margin, 20 + 2 = 22.
		float f_baseX = 5f;
		float f_baseY = 5F;
		float f_width = 120f;
		float f_height = 20f;
		float f_margin = 2f;


		//Personagens 
		for (int i = 0; i < list_balancePlayers.Count; i++) {

			// One button per listed player, labelled with its str_name.
			if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), list_balancePlayers [i].str_name)) {
			
				// A click makes that player the target of every menu and of SaveJson.
				this.controller_currentPlayer = list_balancePlayers [i];
				// Clearing both combo indices keeps them from pointing past the end of the new
				// player's shorter lists.
				this.i_currentComboList = 0;
				this.i_currentMoveInComboList = 0;
			}

			// Buttons land at x = 5, 127, 249, and so on: each one starts 122 to the right of the
			// last.
			f_baseX += f_width + f_margin;
		}

		// Leaves one empty button slot before the name label. With two players the buttons sit at
		// 5 and 127, the loop ends at 249, and this step puts the label at 371.
		f_baseX += f_width + f_margin;

		// Shown in the label until a player has been picked.
		string str_currentPlayerName = "None";

		if (this.controller_currentPlayer != null)
			str_currentPlayerName = this.controller_currentPlayer.str_name;

		// The width of 600 lets long names show without being cut off.
		GUI.Label (new Rect (f_baseX, f_baseY, 600f, f_height), str_currentPlayerName);

		// Nothing below can run without a player, because every menu and the save code read fields
		// through controller_currentPlayer.
		if (this.controller_currentPlayer == null)
			return;

		// Second row: y goes from 5 to 27 and x goes back to the left edge.
		f_baseY += f_height + f_margin;
		f_baseX = 5f;

		//Inicio row 2

		//BASIC ACTIONS
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), SCREEN.BASIC_ACTIONS.ToString ())) {
		
			// Each screen button is a toggle. Clicking the screen that is already open closes it
			// to NONE, and clicking any other screen opens that one instead, so at most one menu
			// is open at a time.
			if (this.enum_currentScreen == SCREEN.BASIC_ACTIONS) {
				this.enum_currentScreen = SCREEN.NONE;
			}
			else
				this.enum_currentScreen = SCREEN.BASIC_ACTIONS;
		}

		// Moves to the next slot in the row; the six remaining screen buttons repeat the same
		// toggle pattern at x = 127, 249, 371 and so on.
		f_baseX += f_width + f_margin;

		//LIFE
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), SCREEN.LIFE.ToString ())) {
		
			if (this.enum_currentScreen == SCREEN.LIFE) {
				this.enum_currentScreen = SCREEN.NONE;
			}
			else
				this.enum_currentScreen = SCREEN.LIFE;
		}

		f_baseX += f_width + f_margin;

		//DAMAGE
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), SCREEN.DAMAGE.ToString ())) {
		
			if (this.enum_currentScreen == SCREEN.DAMAGE) {
				this.enum_currentScreen = SCREEN.NONE;
			}
			else
				this.enum_currentScreen = SCREEN.DAMAGE;
		}

		f_baseX += f_width + f_margin;


		//GRAB
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), SCREEN.GRAB.ToString ())) {
		
			if (this.enum_currentScreen == SCREEN.GRAB) {
				this.enum_currentScreen = SCREEN.NONE;
			}
			else
				this.enum_currentScreen = SCREEN.GRAB;
		}

		f_baseX += f_width + f_margin;

		//JUMP
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), SCREEN.JUMP.ToString ())) {
		
			if (this.enum_currentScreen == SCREEN.JUMP) {
				this.enum_currentScreen = SCREEN.NONE;
			}
			else
				this.enum_currentScreen = SCREEN.JUMP;
		}

		f_baseX += f_width + f_margin;
		//MOVEMENT
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), SCREEN.MOVEMENT.ToString ())) {
		
			if (this.enum_currentScreen == SCREEN.MOVEMENT) {
				this.enum_currentScreen = SCREEN.NONE;
			}
			else
				this.enum_currentScreen = SCREEN.MOVEMENT;
		}

		f_baseX += f_width + f_margin;
		//COMBOS
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), SCREEN.COMBOS.ToString ())) {
		
			if (this.enum_currentScreen == SCREEN.COMBOS) {
				this.enum_currentScreen = SCREEN.NONE;
			}
			else
				this.enum_currentScreen = SCREEN.COMBOS;
		}





		//Ultimo no row 2

		f_baseY += f_height + f_margin;
		// Third row, at y = 49, holds only the save button.
		f_baseX = 5f;

		// Saves only the player selected at the moment of the click; the other listed players are
		// not written.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "SAVE JSON")) {
		
			SaveJson ();

		}

		// These two steps move y from 49 to 71 and then to 93, leaving one blank row between the
		// save button and the open menu.
		f_baseY += f_height + f_margin;


		f_baseY += f_height + f_margin;

		// NONE and any value not listed fall through, so no menu is drawn. Each menu receives y =
		// 93 as its top edge.
		switch (this.enum_currentScreen) {
		
			case SCREEN.BASIC_ACTIONS:
				BasicActionsMenu (f_baseY);
				break;
			case SCREEN.LIFE:
				LifeMenu (f_baseY);
				break;
			case SCREEN.DAMAGE:
				DamageMenu (f_baseY);
				break;
			case SCREEN.GRAB:
				GrabMenu (f_baseY);
				break;
			case SCREEN.JUMP:
				JumpMenu (f_baseY);
				break;
			case SCREEN.MOVEMENT:
				MovementMenu (f_baseY);
				break;
			case SCREEN.COMBOS:
				ComboMenu (f_baseY);
				break;
		}


	
	}


	/// <summary>
	/// Draws four toggle buttons for the basic attack records on one row, then opens the shared
	/// attack editor for the chosen one below them.
	/// </summary>
	void BasicActionsMenu(float baseY) {
	
		float f_baseX = 5f;
		float f_baseY = baseY;
		float f_height = 20f;
		float f_width = 120f;
		float f_margin = 2f;

		// Same toggle rule as the screen buttons: clicking the open attack closes it, and clicking
		// another one switches to it.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), BASIC_ACTIONS_MENUS.PUNCH.ToString ())) {
		
			if (this.enum_currentBasicActionsMenu == BASIC_ACTIONS_MENUS.PUNCH) {
				this.enum_currentBasicActionsMenu = BASIC_ACTIONS_MENUS.NONE;
			}
			else
				this.enum_currentBasicActionsMenu = BASIC_ACTIONS_MENUS.PUNCH;
		}

		f_baseX += f_width + f_margin;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), BASIC_ACTIONS_MENUS.KICK.ToString ())) {

			if (this.enum_currentBasicActionsMenu == BASIC_ACTIONS_MENUS.KICK) {
				this.enum_currentBasicActionsMenu = BASIC_ACTIONS_MENUS.NONE;
			}
			else
				this.enum_currentBasicActionsMenu = BASIC_ACTIONS_MENUS.KICK;
		}

		f_baseX += f_width + f_margin;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), BASIC_ACTIONS_MENUS.BLITZ.ToString ())) {

			if (this.enum_currentBasicActionsMenu == BASIC_ACTIONS_MENUS.BLITZ) {
				this.enum_currentBasicActionsMenu = BASIC_ACTIONS_MENUS.NONE;
			}
			else
				this.enum_currentBasicActionsMenu = BASIC_ACTIONS_MENUS.BLITZ;
		}

		f_baseX += f_width + f_margin;

		// JUMP_ATTACK is drawn last even though it comes before BLITZ in the enum; the button
		// order on screen is set only by the order of these calls.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), BASIC_ACTIONS_MENUS.JUMP_ATTACK.ToString ())) {

			if (this.enum_currentBasicActionsMenu == BASIC_ACTIONS_MENUS.JUMP_ATTACK) {
				this.enum_currentBasicActionsMenu = BASIC_ACTIONS_MENUS.NONE;
			}
			else
				this.enum_currentBasicActionsMenu = BASIC_ACTIONS_MENUS.JUMP_ATTACK;
		}

		// The editor starts one 22-pixel row below the selector buttons.
		f_baseY += f_height + f_margin;


		// The enum name, such as "PUNCH", is passed as the editor's title.
		switch (this.enum_currentBasicActionsMenu) {
		
			case BASIC_ACTIONS_MENUS.PUNCH:

				// The record is handed in and the returned record is assigned back into the same
				// field, so the edits made during this call land in the controller.
				this.controller_currentPlayer.info_attacks.attackInfo_commonPunch = GenerateAttackInfoInterface (this.controller_currentPlayer.info_attacks.attackInfo_commonPunch, f_baseY, this.enum_currentBasicActionsMenu.ToString ());

				break;

			case BASIC_ACTIONS_MENUS.KICK:

				this.controller_currentPlayer.info_attacks.attackInfo_commonKick = GenerateAttackInfoInterface (this.controller_currentPlayer.info_attacks.attackInfo_commonKick, f_baseY, this.enum_currentBasicActionsMenu.ToString ());

				break;

			case BASIC_ACTIONS_MENUS.BLITZ:

				this.controller_currentPlayer.info_attacks.attackInfo_blitz = GenerateAttackInfoInterface (this.controller_currentPlayer.info_attacks.attackInfo_blitz, f_baseY, this.enum_currentBasicActionsMenu.ToString ());

				break;

			case BASIC_ACTIONS_MENUS.JUMP_ATTACK:

				this.controller_currentPlayer.info_attacks.attackInfo_jumpAttack = GenerateAttackInfoInterface (this.controller_currentPlayer.info_attacks.attackInfo_jumpAttack, f_baseY, this.enum_currentBasicActionsMenu.ToString ());

				break;

		}				
	}



	/// <summary>
	/// Edits the two life values in steps of 5 per click. No bound is applied, so repeated clicks
	/// keep adding or subtracting 5 from whatever the value is.
	/// </summary>
	void LifeMenu(float baseY) {

		float f_baseX = 5f;
		float f_baseY = baseY;
		float f_height = 20f;
		float f_width = 20f;
		float f_margin = 2f;

		// Every numeric row uses the same layout: a 20-wide "-" at x = 5, a 30-wide value label at
		// x = 29, a 20-wide "+" at x = 61, and a caption from x = 85.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {
		
			this.controller_currentPlayer.info_life.f_totalLife -= 5f;
		}

		// The gap is doubled here, 20 + 2 + 2 = 24, which places the value label at x = 29.
		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		// The label shows the live field, so a click shows its new value on the next GUI event.
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_life.f_totalLife.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_life.f_totalLife += 5f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Total Life");




		// Next row: y moves down by 20 + 5 = 25 rather than the 22 used in OnGUI, and x goes back
		// to the left edge.
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		// Sets the same sizes again so each row starts from known values, whatever widths the row
		// above left behind.
		f_height = 20f;
		 f_width = 20f;
		 f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_life.f_totalStunSupported -= 5f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_life.f_totalStunSupported.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_life.f_totalStunSupported += 5f;
		}

		f_baseX += f_width + f_margin + f_margin;

		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Total Stun Suppoted");	

	
	}


	/// <summary>
	/// Edits the seven damage and stun timing values in steps of 0.1, one row each, 25 pixels
	/// apart. Repeated 0.1 steps build up float rounding, so the value shown may carry extra
	/// digits.
	/// </summary>
	void DamageMenu(float baseY) {

		float f_baseX = 5f;
		float f_baseY = baseY;
		float f_height = 20f;
		float f_width = 20f;
		float f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_damage.f_timeToRecoveryFromDamage -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_damage.f_timeToRecoveryFromDamage.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_damage.f_timeToRecoveryFromDamage += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Time To Recovery From Damage");


		// Starts the stun recovery row 25 below the row above, with the same -, value, + and
		// caption layout.
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_damage.f_timeToRecoveryFromStun -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_damage.f_timeToRecoveryFromStun.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_damage.f_timeToRecoveryFromStun += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;

		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Time To Recovery From Stum");


		// The invincibility time row follows, built the same way.
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_damage.f_invincibilityTime -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_damage.f_invincibilityTime.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_damage.f_invincibilityTime += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;

		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Invincibility Time");

	
	
		// The three rows from here on edit the default horizontal stun velocity, minimum velocity
		// and drag.
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_damage.f_defaultHorizontalStunVelocity -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_damage.f_defaultHorizontalStunVelocity.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_damage.f_defaultHorizontalStunVelocity += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;

		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Defaul Stun Horizontal Velocity");


		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_damage.f_defaultHorizontalStunMinVelocity -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_damage.f_defaultHorizontalStunMinVelocity.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_damage.f_defaultHorizontalStunMinVelocity += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;

		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Defaul Stun Horizontal Min Velocity");



		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_damage.f_defaultHorizontalStunDrag -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_damage.f_defaultHorizontalStunDrag.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_damage.f_defaultHorizontalStunDrag += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;

		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Defaul Stun Horizontal Drag");

	}


	/// <summary>
	/// Edits the grab hit count in whole steps and the time to break a grab in 0.1 steps, then
	/// shows three selector buttons for the grab attack records and opens the attack editor for the
	/// chosen one.
	/// </summary>
	void GrabMenu(float baseY) {

		float f_baseX = 5f;
		float f_baseY = baseY;
		float f_height = 20f;
		float f_width = 20f;
		float f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			// An integer field, so each click changes it by exactly 1.
			this.controller_currentPlayer.info_grab.i_totalGrabHits--;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_grab.i_totalGrabHits.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_grab.i_totalGrabHits++;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Total Life");










		// The second row edits f_timeToBreakGrab in 0.1 steps.
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_grab.f_timeToBreakGrab -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_grab.f_timeToBreakGrab.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_grab.f_timeToBreakGrab += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Total Stun Suppoted");

		// The selector row uses 140-wide buttons, so they sit at x = 5, 147 and 289.
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;

		f_height = 20f;

		f_width = 140f;
		f_margin = 2f;

		// Same open/close toggle as the basic attack buttons, kept in its own field so the two
		// menus do not affect each other.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), GRAB_MENUS.NORMAL_PUNCH.ToString ())) {

			if (this.enum_currentGrabMenu == GRAB_MENUS.NORMAL_PUNCH) {
				this.enum_currentGrabMenu = GRAB_MENUS.NONE;
			} else
				this.enum_currentGrabMenu = GRAB_MENUS.NORMAL_PUNCH;
		}

		f_baseX += f_width + f_margin;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), GRAB_MENUS.THROW_FORWARD.ToString ())) {

			if (this.enum_currentGrabMenu == GRAB_MENUS.THROW_FORWARD) {
				this.enum_currentGrabMenu = GRAB_MENUS.NONE;
			} else
				this.enum_currentGrabMenu = GRAB_MENUS.THROW_FORWARD;
		}

		f_baseX += f_width + f_margin;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), GRAB_MENUS.THROW_BACK.ToString ())) {

			if (this.enum_currentGrabMenu == GRAB_MENUS.THROW_BACK) {
				this.enum_currentGrabMenu = GRAB_MENUS.NONE;
			} else
				this.enum_currentGrabMenu = GRAB_MENUS.THROW_BACK;
		}

		// The grab attack editor begins one 22-pixel row below the selectors.
		f_baseY += f_height + f_margin;


		// Stores the edited record back into the matching attackInfo_grab field, exactly as
		// BasicActionsMenu does.
		switch (this.enum_currentGrabMenu) {

		case GRAB_MENUS.NORMAL_PUNCH:

			this.controller_currentPlayer.info_attacks.attackInfo_grabNormal = GenerateAttackInfoInterface (this.controller_currentPlayer.info_attacks.attackInfo_grabNormal, f_baseY, this.enum_currentGrabMenu.ToString ());

			break;

		case GRAB_MENUS.THROW_FORWARD:

			this.controller_currentPlayer.info_attacks.attackInfo_grabForward = GenerateAttackInfoInterface (this.controller_currentPlayer.info_attacks.attackInfo_grabForward, f_baseY, this.enum_currentGrabMenu.ToString ());

			break;

		case GRAB_MENUS.THROW_BACK:

			this.controller_currentPlayer.info_attacks.attackInfo_grabBack = GenerateAttackInfoInterface (this.controller_currentPlayer.info_attacks.attackInfo_grabBack, f_baseY, this.enum_currentGrabMenu.ToString ());

			break;

		}



	}



	/// <summary>
	/// Edits three jump values from info_jump and four in-air mobility values that live on
	/// info_movement, all in 0.1 steps. SaveJson writes all seven under the "jump" key, and
	/// FillControllerFromJson reads them back from there.
	/// </summary>
	void JumpMenu(float baseY) {

		float f_baseX = 5f;
		float f_baseY = baseY;
		float f_height = 20f;
		float f_width = 20f;
		float f_margin = 2f;

		// The first three rows change fields of info_jump.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_jump.f_jumpVelocity -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_jump.f_jumpVelocity.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_jump.f_jumpVelocity += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Jump Velocity");


		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_jump.f_jumpDrag -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_jump.f_jumpDrag.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_jump.f_jumpDrag += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Jump Drag");


		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_jump.f_jumpFallVelocity -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_jump.f_jumpFallVelocity.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_jump.f_jumpFallVelocity += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Fall Velocity");

		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		// From here on the rows change info_movement, not info_jump, although they are shown on
		// the jump screen.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_movement.f_inAirHorizontalMobility -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_movement.f_inAirHorizontalMobility.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_movement.f_inAirHorizontalMobility += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Air Horizontal Mobility");






		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_movement.f_inAirVerticalMobility -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_movement.f_inAirVerticalMobility.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_movement.f_inAirVerticalMobility += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Air Vertical Mobility");







		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_movement.f_inAirRunningHorizontalMobility -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_movement.f_inAirRunningHorizontalMobility.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_movement.f_inAirRunningHorizontalMobility += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Air Running Horizontal Mobility");



		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_movement.f_inAirRunningVerticalMobility -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_movement.f_inAirRunningVerticalMobility.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_movement.f_inAirRunningVerticalMobility += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Air Running Vertical Mobility");

	}

	/// <summary>
	/// Edits the walk and run speeds and the walk limits on info_movement in 0.1 steps, one row per
	/// value, 25 pixels apart.
	/// </summary>
	void MovementMenu(float baseY) {
	
		float f_baseX = 5f;
		float f_baseY = baseY;
		float f_height = 20f;
		float f_width = 20f;
		float f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_movement.f_walkHorizontalVelocity -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_movement.f_walkHorizontalVelocity.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_movement.f_walkHorizontalVelocity += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Walk Horizontal Velocity");



		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_movement.f_walkVerticalVelocity -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_movement.f_walkVerticalVelocity.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_movement.f_walkVerticalVelocity += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Walk Vertical Velocity");





		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_movement.f_runHorizontalVelocity -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_movement.f_runHorizontalVelocity.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_movement.f_runHorizontalVelocity += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Run Horizontal Velocity");




		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_movement.f_runVerticalVelocity -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_movement.f_runVerticalVelocity.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_movement.f_runVerticalVelocity += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Run Vertical Velocity");




		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		// The upper and lower walk limits use the same step and layout as the speeds above.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_movement.f_upperLimitToWalk -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_movement.f_upperLimitToWalk.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_movement.f_upperLimitToWalk += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Upper Limit");


		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.controller_currentPlayer.info_movement.f_lowerLimitToWalk -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.controller_currentPlayer.info_movement.f_lowerLimitToWalk.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.controller_currentPlayer.info_movement.f_lowerLimitToWalk += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Lower Limit");


	}

	/// <summary>
	/// Picks one combo of the selected player and one move inside it, then opens the attack editor
	/// on that move. Both indices are clamped to their lists when stepped, and range-checked again
	/// before any list is indexed.
	/// </summary>
	void ComboMenu(float baseY) {

		float f_baseX = 5f;
		float f_baseY = baseY;
		float f_height = 20f;
		float f_width = 20f;
		float f_margin = 2f;

		// Stepping then clamping keeps the index inside the list. With 3 combos the range is 0 to
		// 2, so "+" at 2 gives 3, which is clamped back to 2.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			this.i_currentComboList--;
			this.i_currentComboList = Mathf.Clamp (this.i_currentComboList, 0, this.controller_currentPlayer.info_attacks.combos_combos.list_combos.Count - 1);
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		// Shows the zero-based index, not a count.
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.i_currentComboList.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			this.i_currentComboList++;
			this.i_currentComboList = Mathf.Clamp (this.i_currentComboList, 0, this.controller_currentPlayer.info_attacks.combos_combos.list_combos.Count - 1);
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Current Combo List");


		// Needed as well as the clamp: with an empty combo list the clamp range becomes 0 to -1,
		// so the index cannot be relied on to point at a real combo.
		if (this.i_currentComboList >= 0 && this.i_currentComboList < this.controller_currentPlayer.info_attacks.combos_combos.list_combos.Count) {
		
			f_baseX = 5f;
			f_baseY = f_baseY + f_height + 5f;
			f_width = 20f;

			f_height = 20f;
			f_width = 20f;
			f_margin = 2f;

			// Steps the move index and clamps it to the move count of the chosen combo.
			if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

				this.i_currentMoveInComboList--;
				// The upper bound is read from the currently chosen combo, so the same index can
				// be valid in one combo and out of range in another.
				this.i_currentMoveInComboList = Mathf.Clamp (this.i_currentMoveInComboList, 0, this.controller_currentPlayer.info_attacks.combos_combos.list_combos [this.i_currentComboList].list_attacks.Count - 1);
			}

			f_baseX += f_width + f_margin + f_margin;


			f_width = 30f;
			GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), this.i_currentMoveInComboList.ToString ());

			f_baseX += f_width + f_margin;

			f_width = 20f;

			if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

				this.i_currentMoveInComboList++;
				this.i_currentMoveInComboList = Mathf.Clamp (this.i_currentMoveInComboList, 0, this.controller_currentPlayer.info_attacks.combos_combos.list_combos [this.i_currentComboList].list_attacks.Count - 1);
			}

			f_baseX += f_width + f_margin + f_margin;


			f_width = 600f;
			GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Current Move In Combo List");

			f_baseY += f_height + f_margin;

			// The move index is not reset when the combo changes. If combo 0 has 5 moves and the
			// index is 4, moving to a combo with 2 moves leaves it at 4, and this check hides the
			// editor until "-" clamps it back into range.
			if (this.i_currentMoveInComboList >= 0 && this.i_currentMoveInComboList < this.controller_currentPlayer.info_attacks.combos_combos.list_combos [this.i_currentComboList].list_attacks.Count) {

				// The edited move is written back into the same position of the combo's list.
				// Every move uses the fixed title "Combo Movement".
				this.controller_currentPlayer.info_attacks.combos_combos.list_combos [this.i_currentComboList].list_attacks [this.i_currentMoveInComboList] = GenerateAttackInfoInterface (this.controller_currentPlayer.info_attacks.combos_combos.list_combos [this.i_currentComboList].list_attacks [this.i_currentMoveInComboList], f_baseY, "Combo Movement");
			}
		}
	
	}


	/// <summary>
	/// Draws the editor rows for one attack record starting at baseY, changes its fields on click,
	/// and returns the same record so the caller can store it back. The rows, top to bottom, are:
	/// title, attack type, damage, force stun, stun, three displacement values, combo
	/// authorization, two combo timings, four enemy reaction values, the direction list and an ADD
	/// button.
	/// </summary>
	AttackInfo GenerateAttackInfoInterface(AttackInfo attackInfo, float baseY, string labelText) {
		
		float f_baseX = 5f;
		float f_baseY = baseY;
		float f_height = 20f;
		float f_width = 20f;
		float f_margin = 2f;



		// Leaves a 25-pixel gap between the caller's buttons and the title of the editor.
		f_baseY += 25f;

		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), labelText);


		//ATTACK TYPE

		f_width = 100f;
		f_baseY += f_height + f_margin;


		// The three type buttons set the type directly rather than toggling it; the label to their
		// right shows the current value.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "NONE")) {
		
			attackInfo.enum_attackType = AttackInfo.ATTACK_TYPE.NONE;
		}

		f_baseX += f_width + f_margin;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "PUNCH")) {

			attackInfo.enum_attackType = AttackInfo.ATTACK_TYPE.PUNCH;
		}

		f_baseX += f_width + f_margin;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "KICK")) {

			attackInfo.enum_attackType = AttackInfo.ATTACK_TYPE.KICK;
		}

		f_baseX += f_width + f_margin;

		// The type label starts after the three 100-wide buttons, at x = 5 + 3 × 102 = 311.
		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.enum_attackType.ToString());



		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		//DAMAGE
		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			// Damage and stun change by 1 per click, unlike the 0.1 steps of the displacement and
			// timing rows.
			attackInfo.f_damage--;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.f_damage.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			attackInfo.f_damage++;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Damage");


		//STUN FORCE
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		// A checkbox made from a button: its caption is "X" while the flag is true and empty while
		// false, and each click flips the flag.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.b_forceStun? "X" : string.Empty)) {

			attackInfo.b_forceStun = !attackInfo.b_forceStun;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Force Stun");




		//STUN 
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			// Stun uses the same step of 1 as damage.
			attackInfo.f_stun--;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.f_stun.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			attackInfo.f_stun++;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Stun");




		//ATTACK DISPLACEMENT
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			// The three displacement rows, X, drag and minimum, change by 0.1 per click.
			attackInfo.f_attackDisplacementInX -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.f_attackDisplacementInX.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			attackInfo.f_attackDisplacementInX += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Attack Displacement X");

		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			attackInfo.f_attackDisplacementDrag -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.f_attackDisplacementDrag.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			attackInfo.f_attackDisplacementDrag += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Attack Displacement Drag");


		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			attackInfo.f_attackMinDisplacementInX -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.f_attackMinDisplacementInX.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			attackInfo.f_attackMinDisplacementInX += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Attack Minimum Displacement");




		//Authorize Combo
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		// Same button-as-checkbox pattern as Force Stun.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.b_authorizeCombo? "X" : string.Empty)) {

			attackInfo.b_authorizeCombo = !attackInfo.b_authorizeCombo;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Authorize Combo");





		//Time to disable combo
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			// The two combo timing rows change by 0.1 per click.
			attackInfo.f_timeToDisableCombo -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.f_timeToDisableCombo.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			attackInfo.f_timeToDisableCombo += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Time To Disable Combo");




		//Time to enable Next Attack
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			attackInfo.f_timeToEnableNextComboAttack -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.f_timeToEnableNextComboAttack.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			attackInfo.f_timeToEnableNextComboAttack += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Time To Enable Next Combo Attack");




		//Enemy horizontal velocity
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			// The four enemy reaction rows, for horizontal velocity, drag, minimum velocity and
			// vertical velocity, also change by 0.1 per click.
			attackInfo.f_enemyHorizontalVelocityFromReceivedDamage -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.f_enemyHorizontalVelocityFromReceivedDamage.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			attackInfo.f_enemyHorizontalVelocityFromReceivedDamage += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Enemy Horizontal Velocity From Received Damage");



		//Enemy horizontal Drag
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			attackInfo.f_enemyHorizontalDragFromReceivedDamage -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.f_enemyHorizontalDragFromReceivedDamage.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			attackInfo.f_enemyHorizontalDragFromReceivedDamage += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Enemy Horizontal Drag From Received Damage");



		//Enemy horizontal Velocity Min

		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			attackInfo.f_enemyHorizontalMinVelocityFromReceivedDamage -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.f_enemyHorizontalMinVelocityFromReceivedDamage.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			attackInfo.f_enemyHorizontalMinVelocityFromReceivedDamage += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Enemy Horizontal Min Velocity From Received Damage");


	
		//Enemy vertical velocity
		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 20f;

		f_height = 20f;
		f_width = 20f;
		f_margin = 2f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

			attackInfo.f_enemyVerticalVelocityFromReceivedDamage -= 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 30f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.f_enemyVerticalVelocityFromReceivedDamage.ToString ());

		f_baseX += f_width + f_margin;

		f_width = 20f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "+")) {

			attackInfo.f_enemyVerticalVelocityFromReceivedDamage += 0.1f;
		}

		f_baseX += f_width + f_margin + f_margin;


		f_width = 600f;
		GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), "Enemy Vertical Velocity From Received Damage");


		f_baseX = 5f;
		f_baseY = f_baseY + f_height + 5f;
		f_width = 150f;

		f_height = 20f;

		f_margin = 2f;

		// Shows or hides the direction rows by flipping the shared b_showDirections flag, so the
		// setting also applies to every other attack editor.
		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "Show Direction List")) {

			this.b_showDirections = !this.b_showDirections;
		}

		if (this.b_showDirections) {

			f_baseX = 5f;

			f_width = 80f;

			// One row per stored direction, 25 pixels apart: a remove button, four buttons that
			// overwrite this entry, and a label with its current value.
			for (int i = 0; i < attackInfo.list_directions.Count; i++) {

				f_baseY = f_baseY + f_height + 5f;

				if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "-")) {

					// After RemoveAt the list is one shorter and later entries move down one
					// place, so this row's index may no longer exist. Leaving the loop at once
					// avoids reading past the end; the remaining rows are drawn again on the next
					// GUI event.
					attackInfo.list_directions.RemoveAt (i);
					break;
				}

				f_baseX += f_width + f_margin;

				if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "UP")) {

					// Overwrites this one entry; the length and order of the list stay as they
					// are.
					attackInfo.list_directions [i] = AttackInfo.DIRECTION.UP;
				}

				f_baseX += f_width + f_margin;

				if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "DOWN")) {

					attackInfo.list_directions [i] = AttackInfo.DIRECTION.DOWN;
				}

				f_baseX += f_width + f_margin;

				if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "FORWARD")) {

					attackInfo.list_directions [i] = AttackInfo.DIRECTION.FORWARD;
				}

				f_baseX += f_width + f_margin;

				if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "BACK")) {

					attackInfo.list_directions [i] = AttackInfo.DIRECTION.BACK;
				}

				f_baseX += f_width + f_margin + f_margin;


				f_width = 600f;
				GUI.Label (new Rect (f_baseX, f_baseY, f_width, f_height), attackInfo.list_directions[i].ToString());




				// Puts x and width back, because the label above left them at the right edge and
				// at 600.
				f_baseX = 5f;

				f_width = 80f;
			}
		}


		// The ADD button goes one row below the last direction row, or just below the toggle when
		// the list is hidden or empty.
		f_baseY = f_baseY + f_height + 5f;

		f_baseX = 5f;
		f_width = 50f;

		if (GUI.Button (new Rect (f_baseX, f_baseY, f_width, f_height), "ADD")) {

			// A new entry always starts as UP and can be changed with its row's buttons.
			attackInfo.list_directions.Add (AttackInfo.DIRECTION.UP);
		}



		// Returns the same record that was edited, for the caller to assign back.
		return attackInfo;

	}


	/// <summary>
	/// Turns one attack record into a flat JSONObject. Some keys differ from the field names, such
	/// as "b_forceStuns" and "f_attackMinDisplacement". FillAttackInfoFromJson reads these exact
	/// strings, so a key renamed here must also be renamed there.
	/// </summary>
	JSONObject GenerateJsonFromAttackInfo(AttackInfo attackInfo) {
	
		JSONObject myObject = new JSONObject ();

		// Directions are stored as an array of enum names in list order; the loader turns each
		// name back into an enum value.
		JSONObject listDirections = new JSONObject (JSONObject.Type.ARRAY);
		for (int i = 0; i < attackInfo.list_directions.Count; i++) {
			listDirections.Add (attackInfo.list_directions[i].ToString());
		}
		myObject.AddField ("list_directions", listDirections);

		// Stored as the enum name, not its number, so the loader can parse it by name.
		myObject.AddField ("enum_attackType", attackInfo.enum_attackType.ToString ());
		// The animation name is saved and loaded although the editor above has no control for it.
		myObject.AddField ("str_attackAnimationName", attackInfo.str_attackAnimationName);
		myObject.AddField ("f_damage", attackInfo.f_damage);
		// The key has a trailing "s" that the field lacks; the loader looks up the same key.
		myObject.AddField ("b_forceStuns", attackInfo.b_forceStun);
		myObject.AddField ("f_stun", attackInfo.f_stun);
		myObject.AddField ("f_attackDisplacementInX", attackInfo.f_attackDisplacementInX);
		myObject.AddField ("f_attackDisplacementDrag", attackInfo.f_attackDisplacementDrag);
		myObject.AddField ("f_attackMinDisplacement", attackInfo.f_attackMinDisplacementInX);
		myObject.AddField ("b_authorizeCombo", attackInfo.b_authorizeCombo);
		myObject.AddField ("f_timeToDisableCombo", attackInfo.f_timeToDisableCombo);
		myObject.AddField ("f_timeToEnableNextComboAttack", attackInfo.f_timeToEnableNextComboAttack);
		myObject.AddField ("f_enemyHorizontalVelocityFromReceivedDamage", attackInfo.f_enemyHorizontalVelocityFromReceivedDamage);
		myObject.AddField ("f_enemyHorizontalDragFromReceivedDamage", attackInfo.f_enemyHorizontalDragFromReceivedDamage);
		// "VelocityMin" in the key against "MinVelocity" in the field; FillAttackInfoFromJson
		// reads the key in this form.
		myObject.AddField ("f_enemyHorizontalVelocityMinFromReceivedDamage", attackInfo.f_enemyHorizontalMinVelocityFromReceivedDamage);
		myObject.AddField ("f_enemyVerticalVelocityFromReceivedDamage", attackInfo.f_enemyVerticalVelocityFromReceivedDamage);

		return myObject;
	}


	/// <summary>
	/// Writes every tunable value of the selected player into one nested JSON object, with one
	/// section per screen, and saves it as text. Only OnGUI calls it, after its null check, so
	/// controller_currentPlayer is set.
	/// </summary>
	void SaveJson() {
	
		JSONObject myObject = new JSONObject ();


		//BASIC ACTIONS
		JSONObject basicActions = new JSONObject ();
		// Top-level section names, such as "basicActions", "life" and "damage", are the keys
		// FillControllerFromJson checks for.
		myObject.AddField ("basicActions", basicActions);

		basicActions.AddField("attackInfo_commonPunch", GenerateJsonFromAttackInfo(this.controller_currentPlayer.info_attacks.attackInfo_commonPunch));
		basicActions.AddField("attackInfo_commonKick", GenerateJsonFromAttackInfo(this.controller_currentPlayer.info_attacks.attackInfo_commonKick));
		basicActions.AddField("attackInfo_jumpAttack", GenerateJsonFromAttackInfo(this.controller_currentPlayer.info_attacks.attackInfo_jumpAttack));
		basicActions.AddField("attackInfo_blitz", GenerateJsonFromAttackInfo(this.controller_currentPlayer.info_attacks.attackInfo_blitz));


		//LIFE
		JSONObject life = new JSONObject();
		myObject.AddField ("life", life);

		life.AddField ("f_totalLife", this.controller_currentPlayer.info_life.f_totalLife);
		life.AddField ("f_totalStunSupported", this.controller_currentPlayer.info_life.f_totalStunSupported);

		//DAMAGE
		JSONObject damage = new JSONObject();
		myObject.AddField ("damage", damage);

		damage.AddField ("f_timeToRecoveryFromDamage", this.controller_currentPlayer.info_damage.f_timeToRecoveryFromDamage);
		damage.AddField ("f_timeToRecoveryFromStun", this.controller_currentPlayer.info_damage.f_timeToRecoveryFromStun);
		damage.AddField ("f_invincibilityTime", this.controller_currentPlayer.info_damage.f_invincibilityTime);
		damage.AddField ("f_defaultHorizontalStunVelocity", this.controller_currentPlayer.info_damage.f_defaultHorizontalStunVelocity);
		damage.AddField ("f_defaultHorizontalStunMinVelocity", this.controller_currentPlayer.info_damage.f_defaultHorizontalStunMinVelocity);
		damage.AddField ("f_defaultHorizontalStunDrag", this.controller_currentPlayer.info_damage.f_defaultHorizontalStunDrag);
		// The vertical stun velocity is saved and loaded although DamageMenu shows no row for it.
		damage.AddField ("f_defaultVerticalStunVelocity", this.controller_currentPlayer.info_damage.f_defaultVerticalStunVelocity);

		//GRAB
		JSONObject grab = new JSONObject();
		myObject.AddField ("grab", grab);

		grab.AddField ("i_totalGrabHits", this.controller_currentPlayer.info_grab.i_totalGrabHits);
		grab.AddField ("f_timeToBreakGrab", this.controller_currentPlayer.info_grab.f_timeToBreakGrab);

		grab.AddField ("attackInfo_grabNormal", GenerateJsonFromAttackInfo(this.controller_currentPlayer.info_attacks.attackInfo_grabNormal));
		grab.AddField ("attackInfo_grabForward", GenerateJsonFromAttackInfo(this.controller_currentPlayer.info_attacks.attackInfo_grabForward));
		grab.AddField ("attackInfo_grabBack", GenerateJsonFromAttackInfo(this.controller_currentPlayer.info_attacks.attackInfo_grabBack));

		//JUMP
		JSONObject jump = new JSONObject();
		myObject.AddField ("jump", jump);

		jump.AddField ("f_jumpVelocity", this.controller_currentPlayer.info_jump.f_jumpVelocity);
		jump.AddField ("f_jumpDrag", this.controller_currentPlayer.info_jump.f_jumpDrag);
		jump.AddField ("f_jumpFallVelocity", this.controller_currentPlayer.info_jump.f_jumpFallVelocity);
		// The in-air values come from info_movement but are grouped under "jump", matching
		// JumpMenu and the loader.
		jump.AddField ("f_inAirHorizontalMobility", this.controller_currentPlayer.info_movement.f_inAirHorizontalMobility);
		jump.AddField ("f_inAirVerticalMobility", this.controller_currentPlayer.info_movement.f_inAirVerticalMobility);
		jump.AddField ("f_inAirRunningHorizontalMobility", this.controller_currentPlayer.info_movement.f_inAirRunningHorizontalMobility);
		jump.AddField ("f_inAirRunningVerticalMobility", this.controller_currentPlayer.info_movement.f_inAirRunningVerticalMobility);


		//MOVEMENT
		JSONObject movement = new JSONObject();
		myObject.AddField ("movement", movement);

		movement.AddField ("f_walkVerticalVelocity", this.controller_currentPlayer.info_movement.f_walkVerticalVelocity);
		movement.AddField ("f_walkHorizontalVelocity", this.controller_currentPlayer.info_movement.f_walkHorizontalVelocity);
		movement.AddField ("f_runVerticalVelocity", this.controller_currentPlayer.info_movement.f_runVerticalVelocity);
		movement.AddField ("f_runHorizontalVelocity", this.controller_currentPlayer.info_movement.f_runHorizontalVelocity);
		movement.AddField ("f_upperLimitToWalk", this.controller_currentPlayer.info_movement.f_upperLimitToWalk);
		movement.AddField ("f_lowerLimitToWalk", this.controller_currentPlayer.info_movement.f_lowerLimitToWalk);


		//COMBOS
		JSONObject combos = new JSONObject ();
		myObject.AddField ("combo", combos);

		int i = 0;
		// The count is stored because the loader uses it to know how many "combo_" keys to look
		// for.
		combos.AddField ("i_totalCombos", this.controller_currentPlayer.info_attacks.combos_combos.list_combos.Count);

		for (i = 0; i < this.controller_currentPlayer.info_attacks.combos_combos.list_combos.Count; i++) {
		
			JSONObject comboObject = new JSONObject ();

			// Each combo stores its move count the same way, so the loader knows how many "move_"
			// keys to read.
			comboObject.SetField ("i_totalComboMoves", this.controller_currentPlayer.info_attacks.combos_combos.list_combos [i].list_attacks.Count);

			int j = 0;
			for (j = 0; j < this.controller_currentPlayer.info_attacks.combos_combos.list_combos [i].list_attacks.Count; j++) {

				// Moves are keyed "move_0", "move_1" and so on in list order, which the loader
				// follows to rebuild the list in the same order.
				comboObject.AddField ("move_" + j.ToString (), GenerateJsonFromAttackInfo (this.controller_currentPlayer.info_attacks.combos_combos.list_combos [i].list_attacks [j]));
			}

			// Combos are keyed "combo_0", "combo_1" and so on. With 2 combos of 3 and 1 moves,
			// "combo" holds i_totalCombos 2, combo_0 with move_0 to move_2, and combo_1 with
			// move_0.
			combos.AddField ("combo_" + i.ToString (), comboObject);
		}





		// A relative path, so the file named after the player, for example "Name.txt", is created
		// in the process's current working directory, and an existing file of that name is
		// overwritten.
		System.IO.File.WriteAllText (this.controller_currentPlayer.str_name + ".txt", myObject.Print (false));
	}


	/// <summary>
	/// Copies values from a parsed JSON tree of nested Hashtables into controller, using the layout
	/// SaveJson writes. Every section and every key is optional: anything CheckValidKey rejects
	/// leaves the controller's current value as it is. Attack records and the combo list are
	/// replaced as a whole rather than merged.
	/// </summary>
	public static void FillControllerFromJson(Hashtable json, PlayerController controller) {

		System.Object jsonObject = null;

		// A missing section, or one whose value is not a Hashtable, is skipped without error.
		if (CheckValidKey (json, "basicActions")) {
		
			jsonObject = json ["basicActions"];
			// The type check keeps the cast below from throwing when the value is a scalar or an
			// array.
			if (jsonObject is Hashtable) {
			
				Hashtable dictJson = (Hashtable)jsonObject;

				if (CheckValidKey (dictJson, "attackInfo_commonPunch")) {
				
					jsonObject = dictJson ["attackInfo_commonPunch"];
					if (jsonObject is Hashtable) {
					
						Hashtable dictAttackInfo = (Hashtable)jsonObject;

						// The old record is replaced, not updated: any field absent from the JSON
						// takes the value a new AttackInfo starts with, not its previous value.
						controller.info_attacks.attackInfo_commonPunch = FillAttackInfoFromJson (dictAttackInfo);

					}
				}

				if (CheckValidKey (dictJson, "attackInfo_commonKick")) {

					jsonObject = dictJson ["attackInfo_commonKick"];
					if (jsonObject is Hashtable) {

						Hashtable dictAttackInfo = (Hashtable)jsonObject;

						controller.info_attacks.attackInfo_commonKick = FillAttackInfoFromJson (dictAttackInfo);

					}
				}

				if (CheckValidKey (dictJson, "attackInfo_jumpAttack")) {

					jsonObject = dictJson ["attackInfo_jumpAttack"];
					if (jsonObject is Hashtable) {

						Hashtable dictAttackInfo = (Hashtable)jsonObject;

						controller.info_attacks.attackInfo_jumpAttack = FillAttackInfoFromJson (dictAttackInfo);

					}
				}

				if (CheckValidKey (dictJson, "attackInfo_blitz")) {

					jsonObject = dictJson ["attackInfo_blitz"];
					if (jsonObject is Hashtable) {

						Hashtable dictAttackInfo = (Hashtable)jsonObject;

						controller.info_attacks.attackInfo_blitz = FillAttackInfoFromJson (dictAttackInfo);

					}
				}
			}

		}

		//LIFE
		if (CheckValidKey (json, "life")) {
		
			jsonObject = json ["life"];
			if (jsonObject is Hashtable) {

				Hashtable dictJson = (Hashtable)jsonObject;

				if (CheckValidKey (dictJson, "f_totalLife")) {
				
					// Values come back as objects and are read through their text. float.Parse
					// uses the current culture's number format and throws FormatException if the
					// text cannot be read, which ends the whole load at that point.
					controller.info_life.f_totalLife = float.Parse (dictJson ["f_totalLife"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_totalStunSupported")) {

					controller.info_life.f_totalStunSupported = float.Parse (dictJson ["f_totalStunSupported"].ToString ());
				}
			}
		}



		//DAMAGE
		if (CheckValidKey (json, "damage")) {

			jsonObject = json ["damage"];
			if (jsonObject is Hashtable) {

				Hashtable dictJson = (Hashtable)jsonObject;

				if (CheckValidKey (dictJson, "f_timeToRecoveryFromDamage")) {

					controller.info_damage.f_timeToRecoveryFromDamage = float.Parse (dictJson ["f_timeToRecoveryFromDamage"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_timeToRecoveryFromStun")) {

					controller.info_damage.f_timeToRecoveryFromStun = float.Parse (dictJson ["f_timeToRecoveryFromStun"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_invincibilityTime")) {

					controller.info_damage.f_invincibilityTime = float.Parse (dictJson ["f_invincibilityTime"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_defaultHorizontalStunVelocity")) {

					controller.info_damage.f_defaultHorizontalStunVelocity = float.Parse (dictJson ["f_defaultHorizontalStunVelocity"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_defaultHorizontalStunMinVelocity")) {

					controller.info_damage.f_defaultHorizontalStunMinVelocity = float.Parse (dictJson ["f_defaultHorizontalStunMinVelocity"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_defaultHorizontalStunDrag")) {

					controller.info_damage.f_defaultHorizontalStunDrag = float.Parse (dictJson ["f_defaultHorizontalStunDrag"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_defaultVerticalStunVelocity")) {

					controller.info_damage.f_defaultVerticalStunVelocity = float.Parse (dictJson ["f_defaultVerticalStunVelocity"].ToString ());
				}
			}
		}

		//GRAB
		if (CheckValidKey (json, "grab")) {

			jsonObject = json ["grab"];
			if (jsonObject is Hashtable) {

				Hashtable dictJson = (Hashtable)jsonObject;

				if (CheckValidKey (dictJson, "i_totalGrabHits")) {

					// Read with int.Parse, so the stored text must be a whole number or a
					// FormatException is thrown.
					controller.info_grab.i_totalGrabHits = int.Parse (dictJson ["i_totalGrabHits"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_timeToBreakGrab")) {

					controller.info_grab.f_timeToBreakGrab = float.Parse (dictJson ["f_timeToBreakGrab"].ToString ());
				}

				if (CheckValidKey (dictJson, "attackInfo_grabNormal")) {

					jsonObject = dictJson ["attackInfo_grabNormal"];
					if (jsonObject is Hashtable) {

						Hashtable dictAttackInfo = (Hashtable)jsonObject;

						controller.info_attacks.attackInfo_grabNormal = FillAttackInfoFromJson (dictAttackInfo);

					}
				}

				if (CheckValidKey (dictJson, "attackInfo_grabForward")) {

					jsonObject = dictJson ["attackInfo_grabForward"];
					if (jsonObject is Hashtable) {

						Hashtable dictAttackInfo = (Hashtable)jsonObject;

						controller.info_attacks.attackInfo_grabForward = FillAttackInfoFromJson (dictAttackInfo);

					}
				}

				if (CheckValidKey (dictJson, "attackInfo_grabBack")) {

					jsonObject = dictJson ["attackInfo_grabBack"];
					if (jsonObject is Hashtable) {

						Hashtable dictAttackInfo = (Hashtable)jsonObject;

						controller.info_attacks.attackInfo_grabBack = FillAttackInfoFromJson (dictAttackInfo);

					}
				}

			}
		}


		//JUMP
		if (CheckValidKey (json, "jump")) {

			jsonObject = json ["jump"];
			if (jsonObject is Hashtable) {

				Hashtable dictJson = (Hashtable)jsonObject;

				if (CheckValidKey (dictJson, "f_jumpVelocity")) {

					controller.info_jump.f_jumpVelocity = float.Parse (dictJson ["f_jumpVelocity"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_jumpDrag")) {

					controller.info_jump.f_jumpDrag = float.Parse (dictJson ["f_jumpDrag"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_jumpFallVelocity")) {

					controller.info_jump.f_jumpFallVelocity = float.Parse (dictJson ["f_jumpFallVelocity"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_inAirHorizontalMobility")) {

					// These keys sit under "jump" but are written into info_movement, matching
					// where SaveJson reads them from.
					controller.info_movement.f_inAirHorizontalMobility = float.Parse (dictJson ["f_inAirHorizontalMobility"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_inAirVerticalMobility")) {

					controller.info_movement.f_inAirVerticalMobility = float.Parse (dictJson ["f_inAirVerticalMobility"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_inAirRunningHorizontalMobility")) {

					controller.info_movement.f_inAirRunningHorizontalMobility = float.Parse (dictJson ["f_inAirRunningHorizontalMobility"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_inAirRunningVerticalMobility")) {

					controller.info_movement.f_inAirRunningVerticalMobility = float.Parse (dictJson ["f_inAirRunningVerticalMobility"].ToString ());
				}
			}
		}


		//MOVEMENT
		if (CheckValidKey (json, "movement")) {

			jsonObject = json ["movement"];
			if (jsonObject is Hashtable) {

				Hashtable dictJson = (Hashtable)jsonObject;

				if (CheckValidKey (dictJson, "f_walkVerticalVelocity")) {

					controller.info_movement.f_walkVerticalVelocity = float.Parse (dictJson ["f_walkVerticalVelocity"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_walkHorizontalVelocity")) {

					controller.info_movement.f_walkHorizontalVelocity = float.Parse (dictJson ["f_walkHorizontalVelocity"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_runVerticalVelocity")) {

					controller.info_movement.f_runVerticalVelocity = float.Parse (dictJson ["f_runVerticalVelocity"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_runHorizontalVelocity")) {

					controller.info_movement.f_runHorizontalVelocity = float.Parse (dictJson ["f_runHorizontalVelocity"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_upperLimitToWalk")) {

					controller.info_movement.f_upperLimitToWalk = float.Parse (dictJson ["f_upperLimitToWalk"].ToString ());
				}

				if (CheckValidKey (dictJson, "f_lowerLimitToWalk")) {

					controller.info_movement.f_lowerLimitToWalk = float.Parse (dictJson ["f_lowerLimitToWalk"].ToString ());
				}

			}
		}


		//COMBOS
		if (CheckValidKey (json, "combo")) {

			// Combos are rebuilt from the "combo" section whenever it is present as an object.
			jsonObject = json ["combo"];
			if (jsonObject is Hashtable) {

				Hashtable dictJson = (Hashtable)jsonObject;

				// Stays 0 when the count key is missing, which leaves the player with an empty
				// combo list.
				int i_totalCombos = 0;

				if (CheckValidKey (dictJson, "i_totalCombos")) {

					i_totalCombos = int.Parse(dictJson["i_totalCombos"].ToString());

				}

				// The existing combos are thrown away before reading, so a present "combo" section
				// always replaces them, even with nothing.
				controller.info_attacks.combos_combos.list_combos = new List<ComboList> ();

				// Entries that are missing or not objects are skipped, so the loaded list can be
				// shorter than i_totalCombos and later combos move down to lower indices.
				for (int i = 0; i < i_totalCombos; i++) {

					if (CheckValidKey (dictJson, "combo_" + i.ToString())) {

						jsonObject = dictJson ["combo_" + i.ToString()];
						if (jsonObject is Hashtable) {

							Hashtable dictCombo = (Hashtable)jsonObject;

							int i_totalComboMoves = 0;
							if (CheckValidKey (dictCombo, "i_totalComboMoves")) {
							
								// Stays 0 when the key is missing, so that combo is added with no
								// moves.
								i_totalComboMoves = int.Parse (dictCombo ["i_totalComboMoves"].ToString ());
							}

							// Each combo gets a fresh ComboList with its own new move list.
							ComboList newComboList = new ComboList ();
							newComboList.list_attacks = new List<AttackInfo> ();

							for (int j = 0; j < i_totalComboMoves; j++) {
							
								if (CheckValidKey (dictCombo, "move_" + j.ToString ())) {
								
									jsonObject = dictCombo ["move_" + j.ToString ()];
									if (jsonObject is Hashtable) {
									
										Hashtable dictMove = (Hashtable)jsonObject;

										// Moves are appended in key order; a missing "move_" key
										// is skipped, so positions after it shift down by one.
										newComboList.list_attacks.Add (FillAttackInfoFromJson (dictMove));

									}
								}
							}

							// Added only when the combo entry was a Hashtable, so skipped entries
							// leave no empty placeholder.
							controller.info_attacks.combos_combos.list_combos.Add (newComboList);

						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds a new AttackInfo and sets each field whose key passes CheckValidKey; fields without a
	/// usable key keep the defaults of a new AttackInfo. Reads the keys GenerateJsonFromAttackInfo
	/// writes.
	/// </summary>
	static AttackInfo FillAttackInfoFromJson(Hashtable json) {
	
		AttackInfo returnValue = new AttackInfo ();

		//LIST DIRECTIONS
		if (CheckValidKey (json, "list_directions")) {
			System.Object jsonObject = json ["list_directions"];
			// Only an ArrayList counts as a direction list; any other value type leaves the list
			// as a new record starts.
			if (jsonObject is ArrayList) {

				ArrayList directions_list = (ArrayList)jsonObject;

				for (int i = 0; i < directions_list.Count; i++) {

					// Enum.Parse with ignoreCase true accepts "up" as well as "UP", but throws
					// ArgumentException for a name that is not a DIRECTION member.
					AttackInfo.DIRECTION direction = (AttackInfo.DIRECTION)System.Enum.Parse (typeof(AttackInfo.DIRECTION), directions_list [i].ToString (), true);

					returnValue.list_directions.Add (direction);
				}
			}
		}


		//ATTACK TYPE
		if (CheckValidKey (json, "enum_attackType")) {

			// The same case-insensitive parse, over ATTACK_TYPE; an unknown name throws.
			AttackInfo.ATTACK_TYPE attackType = (AttackInfo.ATTACK_TYPE)System.Enum.Parse (typeof(AttackInfo.ATTACK_TYPE), json ["enum_attackType"].ToString (), true);

			returnValue.enum_attackType = attackType;
		}


		//ANIMATION NAME
		if (CheckValidKey (json, "str_attackAnimationName")) {

			// An empty string never reaches here, because CheckValidKey rejects it, so the default
			// animation name is kept.
			returnValue.str_attackAnimationName = json ["str_attackAnimationName"].ToString ();
		}




		//DAMAGE
		if (CheckValidKey (json, "f_damage")) {
		
			returnValue.f_damage = float.Parse (json ["f_damage"].ToString ());
		}

		//STUN FORCE
		if (CheckValidKey (json, "b_forceStuns")) {

			// bool.Parse accepts "True" and "false" in any letter case and throws FormatException
			// on other text.
			returnValue.b_forceStun = bool.Parse (json ["b_forceStuns"].ToString ());
		}

		//STUN
		if (CheckValidKey (json, "f_stun")) {

			returnValue.f_stun = float.Parse (json ["f_stun"].ToString ());
		}

		//AttackDisplacement
		if (CheckValidKey (json, "f_attackDisplacementInX")) {

			returnValue.f_attackDisplacementInX = float.Parse (json ["f_attackDisplacementInX"].ToString ());
		}


		//AttackDisplacementDrag
		if (CheckValidKey (json, "f_attackDisplacementDrag")) {

			returnValue.f_attackDisplacementDrag = float.Parse (json ["f_attackDisplacementDrag"].ToString ());
		}


		//f_attackMinDisplacement
		if (CheckValidKey (json, "f_attackMinDisplacement")) {

			// Read from "f_attackMinDisplacement", the key SaveJson writes for this field.
			returnValue.f_attackMinDisplacementInX = float.Parse (json ["f_attackMinDisplacement"].ToString ());
		}


		//AuthorizeCombo
		if (CheckValidKey (json, "b_authorizeCombo")) {

			returnValue.b_authorizeCombo = bool.Parse (json ["b_authorizeCombo"].ToString ());
		}



		//Time To Disable Combo
		if (CheckValidKey (json, "f_timeToDisableCombo")) {

			returnValue.f_timeToDisableCombo = float.Parse (json ["f_timeToDisableCombo"].ToString ());
		}



		//Time To Enable Next Combo Attack
		if (CheckValidKey (json, "f_timeToEnableNextComboAttack")) {

			returnValue.f_timeToEnableNextComboAttack = float.Parse (json ["f_timeToEnableNextComboAttack"].ToString ());
		}


		//Enemy Horizontal Velocity
		if (CheckValidKey (json, "f_enemyHorizontalVelocityFromReceivedDamage")) {

			returnValue.f_enemyHorizontalVelocityFromReceivedDamage = float.Parse (json ["f_enemyHorizontalVelocityFromReceivedDamage"].ToString ());
		}

		//Enemy Horizontal Drag
		if (CheckValidKey (json, "f_enemyHorizontalDragFromReceivedDamage")) {

			returnValue.f_enemyHorizontalDragFromReceivedDamage = float.Parse (json ["f_enemyHorizontalDragFromReceivedDamage"].ToString ());
		}


		//Enemy Horizontal Velocity min
		if (CheckValidKey (json, "f_enemyHorizontalVelocityMinFromReceivedDamage")) {

			returnValue.f_enemyHorizontalMinVelocityFromReceivedDamage = float.Parse (json ["f_enemyHorizontalVelocityMinFromReceivedDamage"].ToString ());
		}


		//Enemy Vertical Velocity
		if (CheckValidKey (json, "f_enemyVerticalVelocityFromReceivedDamage")) {

			returnValue.f_enemyVerticalVelocityFromReceivedDamage = float.Parse (json ["f_enemyVerticalVelocityFromReceivedDamage"].ToString ());
		}

		// A new object on every call, so no two loaded records share one instance.
		return returnValue;
	}

	/// <summary>
	/// Says whether a key holds a usable value. The loader uses it before every read so that absent
	/// or blank entries are skipped rather than parsed.
	/// </summary>
	public static bool CheckValidKey(Hashtable hash, string key) {
	
		// True only when the table exists, has the key, the value is not null, and the value's
		// text is not empty. An empty string therefore counts as missing, while nested tables and
		// arrays pass because their ToString is not empty.
		if (hash != null && hash.ContainsKey (key) && hash [key] != null && !string.IsNullOrEmpty (hash [key].ToString ()))
			return true;

		return false;
	}
}
