/*
 * Runs an in-game text console for debug commands: F1 toggles its panel, focuses the input field
 * and calls GeneralGameController's pseudo-pause. CheckCommand splits each line into tokens on
 * dots and spaces and routes on the first token to a per-category handler. That handler switches
 * on the second token, often parses an integer third token, and edits state reached through
 * GameController, StuffLocator or EnemiesDatabase. The returned message is appended with the
 * command to the console history, then a coroutine clears and refocuses the input field only while
 * the active flag, set by Update, is still on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class DebugConsole : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; with more than one console in the scene, the last one to awake
    /// is the one stored here.
    /// </summary>
    public static DebugConsole instance;

    /// <summary>
    /// Root object that Update shows or hides on F1; it has to be assigned before F1 is first
    /// pressed, since SetActive is called on it directly.
    /// </summary>
    public GameObject consoleContainer;

    /// <summary>
    /// Output text that is overwritten with the full consoleText after each command, so it shows
    /// the whole history rather than just the last line.
    /// </summary>
    public Text tbx_console;
    /// <summary>
    /// Command entry field; Update and ResetCommandCont select it through the EventSystem whenever
    /// the console is open.
    /// </summary>
    public InputField tbx_command;

    /// <summary>
    /// Gate checked on every F1 press; while false, F1 neither opens nor closes the console, so an
    /// open console stays open until this is set back to true.
    /// </summary>
    public bool available = true;

    /// <summary>
    /// History of every processed command and its result, one per line; it starts null, which
    /// string concatenation treats as empty, so the first append yields just that one line.
    /// </summary>
    private string consoleText;
    /// <summary>
    /// True while the panel is shown; flipped only in Update, and read by ResetCommandCont to
    /// decide whether the field is cleared and reselected.
    /// </summary>
    private bool active;

    /// <summary>
    /// Stores this component in the static instance during Awake, replacing whatever was stored
    /// before.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Toggles the console once per F1 key-down; holding the key does not repeat the toggle,
    /// because GetKeyDown is true only on the frame the key goes down.
    /// </summary>
    void Update()
    {
        //open console for pseudo pause
        if(available && (Input.GetKeyDown(KeyCode.F1)))
        {
            if(!active)
            {
                active = true;
                // Opening shows the panel, selects the command field so it takes keyboard input,
                // then calls PseudoPause.
                consoleContainer.SetActive(true);
                EventSystem.current.SetSelectedGameObject(tbx_command.gameObject);
                GeneralGameController.instance.PseudoPause();
            }
            else
            {
                // Closing hides the panel and clears the EventSystem selection so the field stops
                // taking keys, then makes the same PseudoPause call used when opening, so each F1
                // press makes exactly one such call.
                active = false;
                consoleContainer.SetActive(false);
                EventSystem.current.SetSelectedGameObject(null);
                GeneralGameController.instance.PseudoPause();
            }
        }
    }

    //debug commands
    public void CheckCommand(string command)
    {
        // Entry point for one typed line. Null, empty or whitespace-only input returns at once:
        // nothing is printed and the field is neither cleared nor refocused.
        if (string.IsNullOrWhiteSpace(command)) return;

        string result = "";
        command.ToLower(); // or not transform stuff
        // Dots and spaces both separate tokens and empty entries are dropped, so "player.sethp 50"
        // and "player  . sethp .50" both become ["player", "sethp", "50"]. A decimal such as 1.5
        // therefore becomes two tokens, "1" and "5".
        string[] key = { ".", " " };
        string[] parsing = command.Split(key, System.StringSplitOptions.RemoveEmptyEntries);

        // A line made only of separators, such as "..", is not whitespace, so it passes the first
        // check, yet yields no tokens and lands in the else branch.
        if (parsing.Length > 0)
        {
            // Routes on the first token only; each category handler receives the whole token array
            // and reads its subcommand from index 1.
            switch(parsing[0])
            {

                case "game":
                    result = CheckGameCommand(parsing);
                    break;
                case "player":
                    result = CheckPlayerCommand(parsing);
                    break;
                case "base":
                    result = CheckBaseCommand(parsing);
                    break;
                case "grid":
                    result = CheckGridCommand(parsing);
                    break;
                case "spawn":
                    result = CheckSpawnCommand(parsing);
                    break;
                case "horde":
                    result = CheckHordeCommand(parsing);
                    break;
                case "help":
                    result = CheckHelpCommand(parsing);
                    break;
                default:
                    result = "Invalid command...";
                    break;
            }
        }
        else
        {
            result = "Invalid command...";
        }

        // Every path past the whitespace check ends here, so each non-blank line is echoed with
        // its result, even when that result is an empty string, as after a started enemy spawn.
        PrintResult(command, result);
    }

    /// <summary>
    /// Appends "command : result" plus a newline to the history, pushes the whole history to the
    /// output Text, then schedules the field reset. Example: "game.addscrap.10" prints
    /// "game.addscrap.10 : 10 scrap added.".
    /// </summary>
    private void PrintResult(string command, string result)
    {
        consoleText += command + " : " + result + '\n';
        tbx_console.text = consoleText;

        ResetCommand();
    }

    private void ResetCommand()
    {
        // Runs the reset as a coroutine because its steps wait for the end of the current frame
        // and of the next one.
        StartCoroutine(ResetCommandCont());
    }

    IEnumerator ResetCommandCont()
    {
        // Deselect and reselect happen at two separate end-of-frame points, so the field loses its
        // selection for a frame before being selected again.
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(null);
        yield return new WaitForEndOfFrame();

        // The console may have been closed with F1 during the waits; then the field keeps its text
        // and is not reselected, leaving the selection cleared.
        if (active)
        {
            // The text is cleared before reselecting, so the field regains focus empty and ready
            // for the next command.
            tbx_command.GetComponent<InputField>().text = "";
            EventSystem.current.SetSelectedGameObject(tbx_command.gameObject);
        }
    }

    /// <summary>
    /// Handles "game" subcommands. Numeric ones read the third token with int.TryParse, so "-5"
    /// passes a negative amount, "12abc" or a value beyond the int range gives "Not a value!", and
    /// "game.addscrap.1.5" adds 1 because the dot split the number. Tokens past the third are
    /// ignored.
    /// </summary>
    private string CheckGameCommand(string[] parsing)
    {
        string result = "Game command invalid...";

        // A bare "game" with no subcommand gets the invalid message.
        if (parsing.Length > 1)
        {
            int value;

            switch (parsing[1])
            {
                
                case "loadlevel":
                    break;

                case "addscrap":
                    // Scrap needs a third token: a missing one gives the "Please specify" message,
                    // an unparsable one gives "Not a value!", and only a parsed value goes on to
                    // the GameController check.
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            // Adding needs a running GameController; when none exists the amount
                            // is parsed but nothing is added and the reply is "Not in a game!".
                            if (GameController.instance != null)
                            {
                                GameController.instance.AddScrap(value);
                                result = value.ToString() + " scrap added.";
                            }
                            else result = "Not in a game!";
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify scrap amount.";
                    }
                    break;

                case "addtreat":
                    // Same three checks as addscrap, ending in AddTreat instead of AddScrap.
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            if (GameController.instance != null)
                            {
                                GameController.instance.AddTreat(value);
                                result = value.ToString() + " treat added.";
                            }
                            else result = "Not in a game!";
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify treat amount.";
                    }
                    break;

                case "godmode":
                    // Flips player and base god mode separately rather than setting both to one
                    // value, so if they differ before, they still differ after: player on and base
                    // off becomes player off and base on. The reply reports both resulting states.
                    StuffLocator.instance.player.godMode = !StuffLocator.instance.player.godMode;
                    StuffLocator.instance.playerBase.godMode = !StuffLocator.instance.playerBase.godMode;
                    result = "Player god mode set to " + StuffLocator.instance.player.godMode.ToString() + ", Base god mode set to " + StuffLocator.instance.playerBase.godMode.ToString();
                    break;

                case "win":
                    // Win and lose both require a GameController, then refuse if the game has
                    // already ended; gameOver is checked before victory, so if both flags were set
                    // the reply says the game was lost.
                    if (GameController.instance != null)
                    {
                        if (GeneralGameController.instance.gameOver)
                        {
                            result = "Game has already been lost.";
                        }
                        else
                        if (GeneralGameController.instance.victory)
                        {
                            result = "Game has already been won.";
                        }
                        else
                        {
                            GeneralGameController.instance.Victory("");
                            result = "Game has been won.";
                        }
                    }
                    else result = "Not in a game!";
                    break;

                // Uses the same checks as win, in the same order, before calling GameOver.
                case "lose":
                    if (GameController.instance != null)
                    {
                        if (GeneralGameController.instance.gameOver)
                        {
                            result = "Game has already been lost.";
                        }
                        else
                        if (GeneralGameController.instance.victory)
                        {
                            result = "Game has already been won.";
                        }
                        else
                        {
                            GeneralGameController.instance.GameOver(true, false);
                            result = "Game has been lost.";
                        }
                    }
                    else result = "Not in a game!";
                    break;

                //old version
                case "bgshot":
                    // The reply is whatever string TakeShot returns; without a CameraBGShooter
                    // instance no shot is taken and a fixed message is returned.
                    if (CameraBGShooter.instance != null)
                    {
                        result = CameraBGShooter.instance.TakeShot();
                    }
                    else result = "Screenshot not taken...";
                    break;

                //new version
                case "bgscreenshot":
                    // Runs the same code as the bgshot branch, so both keywords behave alike.
                    if (CameraBGShooter.instance != null)
                    {
                        result = CameraBGShooter.instance.TakeShot();
                    }
                    else result = "Screenshot not taken...";
                    break;

                default:
                    result = "Game command invalid...";
                    break;
            }
        }
        else
        {
            result = "Game command invalid...";
        }

        return result;
    }

    /// <summary>
    /// Handles "player" subcommands on StuffLocator.instance.player. The StuffLocator check comes
    /// first, so outside a game even a bare "player" or an unknown subcommand replies "Not in a
    /// game!".
    /// </summary>
    private string CheckPlayerCommand(string[] parsing)
    {
        string result = "Player command invalid...";

        if(StuffLocator.instance == null)
        {
            return "Not in a game!";
        }

        if (parsing.Length > 1)
        {
            int value;

            switch (parsing[1])
            {

                case "setskills":
                    break;

                case "setcharacter":
                    break;

                case "godmode":
                    // Toggles only the player's flag and reports the new state, unlike "game
                    // godmode", which also flips the base.
                    StuffLocator.instance.player.godMode = !StuffLocator.instance.player.godMode;
                    if (StuffLocator.instance.player.godMode) result = "Player god mode on.";
                    else result = "Player god mode off.";
                    break;

                // The parsed integer is assigned as typed; a negative value, or one above the
                // current values, reaches the MaxHP property unchanged.
                case "setmaxhp":
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            StuffLocator.instance.player.MaxHP = value;
                            result = "Player's max hp set to " + value.ToString();
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify max hp amount.";
                    }
                    break;

                case "sethp":
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            // HP is set as typed, without reference to MaxHP.
                            StuffLocator.instance.player.HP = value;
                            result = "Player's hp set to " + value.ToString();
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify hp amount.";
                    }
                    break;

                case "addhp":
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            // Unlike sethp, this goes through AddHP, so "player.addhp.-20" passes
                            // -20 to it and the player's own method decides the resulting HP.
                            StuffLocator.instance.player.AddHP(value);
                            result = "Player's hp added " + value.ToString();
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify hp amount.";
                    }
                    break;

                case "maxouthp":
                    // Copies the current MaxHP into HP, so it reflects any earlier setmaxhp.
                    StuffLocator.instance.player.HP = StuffLocator.instance.player.MaxHP;
                    result = "Player HP set to max.";
                    break;

                case "sethpregen":
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            // Same parse-and-assign pattern as sethp, writing HP5.
                            StuffLocator.instance.player.HP5 = value;
                            result = "Player's hp regen set to " + value.ToString();
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify hp regen amount.";
                    }
                    break;

                case "setmaxstamina":
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            // MaxSTA also takes float literals, as in setinfstamina, so the parsed
                            // int is widened on assignment.
                            StuffLocator.instance.player.MaxSTA = value;
                            result = "Player's max stamina set to " + value.ToString();
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify max stamina amount.";
                    }
                    break;

                case "setstamina":
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            // STA is set as typed, independently of MaxSTA.
                            StuffLocator.instance.player.STA = value;
                            result = "Player's stamina set to " + value.ToString();
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify stamina amount.";
                    }
                    break;

                case "setstaminaregen":
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            StuffLocator.instance.player.STA1 = value;
                            result = "Player's stamina regen set to " + value.ToString();
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify stamina regen amount.";
                    }
                    break;

                case "maxoutstamina":
                    StuffLocator.instance.player.STA = StuffLocator.instance.player.MaxSTA;
                    result = "Stamina set to max.";
                    break;

                case "setinfstamina":
                    // Raises MaxSTA and STA1 to 10,000,000 rather than to a true infinity; STA
                    // keeps its current value.
                    StuffLocator.instance.player.MaxSTA = 10000000f;
                    StuffLocator.instance.player.STA1 = 10000000f;
                    result = "Stamina regeneration set to infinite.";
                    break;

                case "setsuper":
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            // SuperBuildup takes the integer as typed; setmaxsuper below copies
                            // MaxSuper instead.
                            StuffLocator.instance.player.SuperBuildup = value;
                            result = "Player's super set to " + value.ToString();
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify super amount.";
                    }
                    break;

                case "setmaxsuper":
                    StuffLocator.instance.player.SuperBuildup = StuffLocator.instance.player.MaxSuper;
                    result = "Super bar set to max.";
                    break;

                case "setinfsuper":
                    // Fills the bar and also writes MaxSuper into SuperRegenPer2.
                    StuffLocator.instance.player.SuperBuildup = StuffLocator.instance.player.MaxSuper;
                    StuffLocator.instance.player.SuperRegenPer2 = StuffLocator.instance.player.MaxSuper;
                    result = "Super bar set to infinite";
                    break;

                case "setfaction":
                    //faction commands
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            // Faction numbers map one-to-one onto Global.Factions: 0 Factionless,
                            // 1 Alpha, 2 StPetrol, 3 Dischargers, 4 Otaks, 5 Vegans, 6 Malitar, 7
                            // Retro, 8 Yeti, 9 Blue, 10 Red, 11 Mechanics, 12 Coorporation.
                            // Example: "player.setfaction.3" makes the player Dischargers. Any
                            // other integer, or a name, replies "Not a faction!".
                            switch(value)
                            {
                                case 0:
                                    StuffLocator.instance.player.faction = Global.Factions.Factionless;
                                    // The faction field is assigned before SetFaction is called on
                                    // the ActorCharacterBehaviour of the same GameObject, so that
                                    // call sees the new value; the player object must carry that
                                    // component.
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to factionless";
                                    break;
                                case 1:
                                    StuffLocator.instance.player.faction = Global.Factions.Alpha;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to Alpha";
                                    break;
                                case 2:
                                    StuffLocator.instance.player.faction = Global.Factions.StPetrol;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to St.Petrol";
                                    break;
                                case 3:
                                    StuffLocator.instance.player.faction = Global.Factions.Dischargers;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to Dischargers";
                                    break;
                                case 4:
                                    StuffLocator.instance.player.faction = Global.Factions.Otaks;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to Otaks";
                                    break;
                                case 5:
                                    StuffLocator.instance.player.faction = Global.Factions.Vegans;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to Vegansl";
                                    break;
                                case 6:
                                    StuffLocator.instance.player.faction = Global.Factions.Malitar;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to Militar";
                                    break;
                                case 7:
                                    StuffLocator.instance.player.faction = Global.Factions.Retro;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to Retro";
                                    break;
                                case 8:
                                    StuffLocator.instance.player.faction = Global.Factions.Yeti;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to Yeti";
                                    break;
                                case 9:
                                    StuffLocator.instance.player.faction = Global.Factions.Blue;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to Blue";
                                    break;
                                case 10:
                                    StuffLocator.instance.player.faction = Global.Factions.Red;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to Red";
                                    break;
                                case 11:
                                    StuffLocator.instance.player.faction = Global.Factions.Mechanics;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to Mechanics";
                                    break;
                                case 12:
                                    StuffLocator.instance.player.faction = Global.Factions.Coorporation;
                                    StuffLocator.instance.player.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player faction set to Coorporation";
                                    break;
                                default:
                                    result = "Not a faction!";
                                    break;
                            }
                        }
                        else
                        {
                            result = "Not a faction!";
                        }
                    }
                    else
                    {
                        result = "Please specify the faction.";
                    }
                    break;

                default:
                    result = "Player command invalid...";
                    break;
            }
        }
        else
        {
            result = "Player command invalid...";
        }

        return result;
    }

    /// <summary>
    /// Handles "base" subcommands on StuffLocator.instance.playerBase, with the same early
    /// StuffLocator check, integer parsing and faction table as the player handler. Every branch
    /// assigns result, so the empty starting value is never returned.
    /// </summary>
    private string CheckBaseCommand(string[] parsing)
    {
        string result = "";

        if (StuffLocator.instance == null)
        {
            return "Not in a game!";
        }

        if (parsing.Length > 1)
        {
            int value;

            switch (parsing[1])
            {
                case "godmode":
                    // Toggles only the base flag; "game godmode" is the command that flips base
                    // and player together.
                    StuffLocator.instance.playerBase.godMode = !StuffLocator.instance.playerBase.godMode;
                    if (StuffLocator.instance.playerBase.godMode) result = "Player base god mode on.";
                    else result = "Player base god mode off.";
                    break;

                case "setmaxhp":
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            StuffLocator.instance.playerBase.MaxHP = value;
                            result = "Player's base max hp set to " + value.ToString();
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify max hp amount.";
                    }
                    break;

                case "sethp":
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            StuffLocator.instance.playerBase.HP = value;
                            result = "Player's base hp set to " + value.ToString();
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify hp amount.";
                    }
                    break;

                case "sethpregen":
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            StuffLocator.instance.playerBase.HP5 = value;
                            result = "Player's base hp regen set to " + value.ToString();
                        }
                        else
                        {
                            result = "Not a value!";
                        }
                    }
                    else
                    {
                        result = "Please specify hp regen amount.";
                    }
                    break;

                case "maxouthp":
                    // Copies the base's current MaxHP into its HP.
                    StuffLocator.instance.playerBase.HP = StuffLocator.instance.playerBase.MaxHP;
                    result = "Base HP set to max.";
                    break;
                case "setfaction":
                    //faction commands
                    if (parsing.Length > 2)
                    {
                        if (int.TryParse(parsing[2], out value))
                        {
                            // Same 0 to 12 faction numbering as the player command; here
                            // SetFaction runs on the base object's ActorCharacterBehaviour, which
                            // that object must carry.
                            switch (value)
                            {
                                case 0:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Factionless;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to factionless";
                                    break;
                                case 1:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Alpha;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to Alpha";
                                    break;
                                case 2:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.StPetrol;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to St.Petrol";
                                    break;
                                case 3:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Dischargers;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to Dischargers";
                                    break;
                                case 4:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Otaks;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to Otaks";
                                    break;
                                case 5:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Vegans;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to Vegansl";
                                    break;
                                case 6:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Malitar;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to Militar";
                                    break;
                                case 7:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Retro;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to Retro";
                                    break;
                                case 8:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Yeti;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to Yeti";
                                    break;
                                case 9:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Blue;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to Blue";
                                    break;
                                case 10:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Red;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to Red";
                                    break;
                                case 11:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Mechanics;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to Mechanics";
                                    break;
                                case 12:
                                    StuffLocator.instance.playerBase.faction = Global.Factions.Coorporation;
                                    StuffLocator.instance.playerBase.GetComponent<ActorCharacterBehaviour>().SetFaction();
                                    result = "Player base faction set to Coorporation";
                                    break;
                                default:
                                    result = "Not a faction!";
                                    break;
                            }
                        }
                        else
                        {
                            result = "Not a faction!";
                        }
                    }
                    else
                    {
                        result = "Please specify the faction.";
                    }
                    break;

                default:
                    result = "Player base command invalid...";
                    break;
            }
        }
        else
        {
            result = "Player base command invalid...";
        }

        return result;
    }

    /// <summary>
    /// Handles "grid" subcommands; a missing or unrecognised subcommand replies "Grid command
    /// invalid...".
    /// </summary>
    private string CheckGridCommand(string[] parsing)
    {
        string result = "";

        Vector2 gridPos = Vector2.zero;

        if (parsing.Length > 1)
        {
            switch (parsing[1])
            {
                case "energize":
                    break;

                case "unenergize":
                    break;

                case "placeturret":
                    break;

                case "enablecell":
                    break;

                case "disablecell":
                    break;

                default:
                    result = "Grid command invalid...";
                    break;
            }
        }
        else
        {
            result = "Grid command invalid...";
        }

        return result;
    }

    /// <summary>
    /// Handles "spawn" subcommands; "spawn.enemy.&lt;name&gt;" looks the name up in EnemiesDatabase
    /// and loads the matching addressable asynchronously.
    /// </summary>
    private string CheckSpawnCommand(string[] parsing)
    {
        string result = "";

        Vector2 gridPos = Vector2.zero;

        if (parsing.Length > 1)
        {
            switch (parsing[1])
            {
                case "npc":
                    break;

                case "prop":
                    break;

                case "enemy":
                    if(parsing.Length > 2)
                    {
                        // Because tokens are split on dots and spaces, the enemy name must be a
                        // single token and extra tokens are ignored. If EnemiesDatabase.instance
                        // is null, nothing is loaded and the reply is empty.
                        if (EnemiesDatabase.instance != null)
                        {
                            AssetReference tempRef = EnemiesDatabase.instance.GetEnemyObject(parsing[2]);

                            if (tempRef != null)
                            {
                                // The load finishes later, so this returns an empty result at once
                                // and the console prints the command before the enemy exists;
                                // OnLoadEnemyObject does the placement. Entering the same name
                                // twice starts two separate loads.
                                Addressables.LoadAssetAsync<GameObject>(tempRef).Completed += OnLoadEnemyObject;
                            }
                            else
                            {
                                result = "Enemy not found.";
                            }
                        }
                    }
                    else
                    {
                        result = "Enemy not specified.";
                    }
                    break;

                default:
                    result = "Spawn command invalid...";
                    break;
            }
        }
        else
        {
            result = "Spawn command invalid...";
        }

        return result;
    }

    /// <summary>
    /// Completion callback for the enemy load: it instantiates a copy of the loaded prefab and
    /// moves it 12 units above the player, so a player at (3, 0, 5) gets the enemy at (3, 12, 5).
    /// StuffLocator and its player must still exist when the load finishes.
    /// </summary>
    private void OnLoadEnemyObject(AsyncOperationHandle<GameObject> obj)
    {
        GameObject temp = Instantiate(obj.Result);
        temp.transform.position = StuffLocator.instance.player.transform.position + Vector3.up * 12f;
    }

    private GameObject spawnEnemy()
    {
        return null;
    }

    /// <summary>
    /// Handles "horde" subcommands; a missing or unknown subcommand replies "Horde command
    /// invalid...".
    /// </summary>
    private string CheckHordeCommand(string[] parsing)
    {
        string result = "";

        if (parsing.Length > 1)
        {
            switch (parsing[1])
            {
                case "restart":
                    break;

                case "gotowave":
                    break;

                case "startnextwave":
                    break;

                default:
                    result = "Horde command invalid...";
                    break;
            }
        }
        else
        {
            result = "Horde command invalid...";
        }

        return result;
    }

    /// <summary>
    /// Handles "help" topics; a missing or unknown topic replies "Help command invalid...".
    /// </summary>
    private string CheckHelpCommand(string[] parsing)
    {
        string result = "";

        if (parsing.Length > 1)
        {
            switch (parsing[1])
            {

                case "game":
                    break;

                case "player":
                    break;

                case "base":
                    break;

                case "grid":
                    break;

                case "spawn":
                    break;

                case "horde":
                    break;

                case "help":
                    break;

                default:
                    result = "Help command invalid...";
                    break;
            }
        }
        else
        {
            result = "Help command invalid...";
        }

        return result;
    }
}
