/*
 * Shows an end-of-game result panel. Start registers three HUD buttons and slides the panel and
 * buttons from offset positions to HUD-aligned targets over one second. It also applies localized
 * fonts and hides every text field at zero alpha. A timer tween then calls showTextFields, which
 * fades the fields in one after another and handles the highscore. The caller must assign data and
 * call init before that timer fires, because showTextFields parses the totalPoints string that
 * init fills; OnDestroy unregisters the buttons.
 */
using UnityEngine;
using System.Collections;

public class ResultScreenPopup : MonoBehaviour
{

    /// <summary>
    /// Read by init through the keys totalPoints, totalTime, totalDestroyedEnemies and multiplier;
    /// a missing key makes the Hashtable indexer return null, so the ToString call in init throws.
    /// </summary>
    public Hashtable data;
    public GameObject tryAgainButton;
    public GameObject mainMenuButton;
    public GameObject leaderboardButton;
    public GameObject background;
    public GameObject resultScreenBackground;
    public CCText tryAgainLabelButton;
    public CCText SCOREText;
    public CCText totalPointsText;
    public CCText timeLabelText;
    public CCText timeText;
    public CCText fishLabelText;
    public CCText fishText;
    public CCText multiplierLabelText;
    public CCText multiplierText;
    public CCText newHighscoreText;
    /// <summary>
    /// Cached in Start from the matching CCText objects and used for every alpha change; Start
    /// needs each text object to carry a CCTextProperties component.
    /// </summary>
    private CCTextProperties SCORETextScript;
    private CCTextProperties totalPointsTextScript;
    private CCTextProperties timeLabelTextScript;
    private CCTextProperties timeTextScript;
    private CCTextProperties fishLabelTextScript;
    private CCTextProperties fishTextScript;
    private CCTextProperties multiplierLabelTextScript;
    private CCTextProperties multiplierTextScript;
    private CCTextProperties newHighscoreScript;

    /// <summary>
    /// Kept as text for display, but showTextFields also parses it with int.Parse, so it must hold
    /// an integer string.
    /// </summary>
    private string totalPoints;
    private string totalTime;
    private string totalDestroyedEnemies;

    private string totalMultiplier;

	void Start ()
	{

        // add interaction
        InteractionUtils.addObject(tryAgainButton, "onPressTryAgain", gameObject, Utils.getCamera("HUDCam"));
        // The handler names are passed as strings, so renaming onPressTryAgain, onPressMainMenu or
        // onPressLeaderboard without changing these strings breaks the buttons.
        InteractionUtils.addObject(mainMenuButton, "onPressMainMenu", gameObject, Utils.getCamera("HUDCam"));
        InteractionUtils.addObject(leaderboardButton, "onPressLeaderboard", gameObject, Utils.getCamera("HUDCam"));

        // assign position to screen background;
        Vector3 pos = HUDAlign.getHUDAlign(HAlign.Center, VAlign.Center, 0f, 0.25f, resultScreenBackground, Utils.getCamera("HUDCam"));
        Vector3 newPos = new Vector3(pos.x, pos.y, pos.z);
        // The panel starts 2 units above its aligned target and eases down to it; for a target y
        // of 0.5 it starts at 2.5. With ignoretimescale the slide still plays when the game's time
        // scale is zero.
        newPos.y += 2f;
        resultScreenBackground.transform.position = newPos;
        iTween.MoveTo(resultScreenBackground, iTween.Hash("time", 1F, "ignoretimescale", true, "position", pos, "easetype", iTween.EaseType.easeOutExpo));

        // assign position to main menu button
        Vector3 posOfMainMenu = HUDAlign.getHUDAlign(HAlign.Right, VAlign.Bottom, 0.4f, 0.4f, mainMenuButton, Utils.getCamera("HUDCam"));
        Vector3 newPosOfMainMenu = new Vector3(posOfMainMenu.x, posOfMainMenu.y, posOfMainMenu.z);
        // The main menu button starts 1 unit to the right of its bottom-right target and slides
        // left into place.
        newPosOfMainMenu.x += 1f;
        mainMenuButton.transform.position = newPosOfMainMenu;
        iTween.MoveTo(mainMenuButton, iTween.Hash("time", 1F, "ignoretimescale", true, "position", posOfMainMenu, "easetype", iTween.EaseType.easeOutExpo));

        // assign position to leaderboard button
        Vector3 posOfLeaderboard = HUDAlign.getHUDAlign(HAlign.Left, VAlign.Bottom, 0.4f, 0.4f, leaderboardButton, Utils.getCamera("HUDCam"));
        Vector3 newPosOfLeaderboard = new Vector3(posOfLeaderboard.x, posOfLeaderboard.y, posOfLeaderboard.z);
        // The leaderboard button is mirrored, starting 1 unit left of its bottom-left target.
        newPosOfLeaderboard.x -= 1f;
        leaderboardButton.transform.position = newPosOfLeaderboard;
        iTween.MoveTo(leaderboardButton, iTween.Hash("time", 1F, "ignoretimescale", true, "position", posOfLeaderboard, "easetype", iTween.EaseType.easeOutExpo));

        // assign position to try again button
        Vector3 posOfTryAgain = HUDAlign.getHUDAlign(HAlign.Center, VAlign.Bottom, 0f, 0.7f, tryAgainButton, Utils.getCamera("HUDCam"));
        Vector3 newPosOfTryAgain = new Vector3(posOfTryAgain.x, posOfTryAgain.y, posOfTryAgain.z);
        // The try-again button rises from 1 unit below its target.
        newPosOfTryAgain.y -= 1f;
        tryAgainButton.transform.position = newPosOfTryAgain;
        iTween.MoveTo(tryAgainButton, iTween.Hash("time", 1F, "ignoretimescale", true, "position", posOfTryAgain, "easetype", iTween.EaseType.easeOutExpo));

        // assign material to text
        Material[] materialOfTryAgainLabelText = new Material[2];

        SCOREText.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
        SCOREText.Font = FontLocalizer.getFont();

        newHighscoreText.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
        newHighscoreText.Font = FontLocalizer.getFont();

        totalPointsText.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
        totalPointsText.Font = FontLocalizer.getFont();

        timeLabelText.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
        timeLabelText.Font = FontLocalizer.getFont();

        timeText.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
        timeText.Font = FontLocalizer.getFont();

        fishLabelText.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
        fishLabelText.Font = FontLocalizer.getFont();

        fishText.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
        fishText.Font = FontLocalizer.getFont();

        multiplierLabelText.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
        multiplierLabelText.Font = FontLocalizer.getFont();

        multiplierText.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
        multiplierText.Font = FontLocalizer.getFont();

        materialOfTryAgainLabelText.SetValue(FontLocalizer.getMaterial(FontMaterialType.SHADOW), 0);
        materialOfTryAgainLabelText.SetValue(FontLocalizer.getMaterial(FontMaterialType.STROKE), 1);
        tryAgainLabelButton.renderer.materials = materialOfTryAgainLabelText;
        tryAgainLabelButton.Font = FontLocalizer.getFont();

        // GetComponent returns null when the component is absent, and the setAlphaTo calls below
        // would then throw.
        SCORETextScript = SCOREText.gameObject.GetComponent<CCTextProperties>();
        totalPointsTextScript = totalPointsText.gameObject.GetComponent<CCTextProperties>();
        timeLabelTextScript = timeLabelText.gameObject.GetComponent<CCTextProperties>();
        timeTextScript = timeText.gameObject.GetComponent<CCTextProperties>();
        fishLabelTextScript = fishLabelText.gameObject.GetComponent<CCTextProperties>();
        fishTextScript = fishText.gameObject.GetComponent<CCTextProperties>();
        multiplierLabelTextScript = multiplierLabelText.gameObject.GetComponent<CCTextProperties>();
        multiplierTextScript = multiplierText.gameObject.GetComponent<CCTextProperties>();
        newHighscoreScript = newHighscoreText.gameObject.GetComponent<CCTextProperties>();

        // Every field starts invisible so showTextFields can fade it in; the texts that init sets
        // stay hidden until then.
        SCORETextScript.setAlphaTo(0f);
        totalPointsTextScript.setAlphaTo(0f);
        timeLabelTextScript.setAlphaTo(0f);
        timeTextScript.setAlphaTo(0f);
        fishLabelTextScript.setAlphaTo(0f);
        fishTextScript.setAlphaTo(0f);
        multiplierLabelTextScript.setAlphaTo(0f);
        multiplierTextScript.setAlphaTo(0f);
        newHighscoreScript.setAlphaTo(0f);

        // This one-second tween carries no position and serves as a timer, calling showTextFields
        // once the panel and buttons have finished their one-second slide; like them it ignores
        // the time scale.
        iTween.MoveTo(gameObject, iTween.Hash("time", 1f, "ignoretimescale", true, "oncomplete", "showTextFields", "oncompletetarget", gameObject));
	}

    /// <summary>
    /// Should be called with a delay
    /// </summary>
    public void showTextFields()
    {
        // The SCORE header is localized here rather than in init, so it is set just as it begins
        // to fade in.
        SCOREText.Text = Localizer.getString("score");
        SCORETextScript.tweenAlphaTo(1f, 0.5f);
        // Each fade lasts 0.5 and the third argument steps by 0.3: 0.3 for points, 0.6 for time,
        // 0.9 for fish and 1.2 for multiplier. Each label shares its value's step, so the pairs
        // appear together.
        totalPointsTextScript.tweenAlphaTo(1f, 0.5f, 0.3f);
        timeLabelTextScript.tweenAlphaTo(1f, 0.5f, 0.6f);
        timeTextScript.tweenAlphaTo(1f, 0.5f, 0.6f);
        fishLabelTextScript.tweenAlphaTo(1f, 0.5f, 0.9f);
        fishTextScript.tweenAlphaTo(1f, 0.5f, 0.9f);
        multiplierLabelTextScript.tweenAlphaTo(1f, 0.5f, 1.2f);
        multiplierTextScript.tweenAlphaTo(1f, 0.5f, 1.2f);

        // The comparison is strict, so a score equal to the stored best is not a new highscore:
        // with 120 stored and 120 scored, the else branch runs. On a new record the best is saved
        // first and the "newHighscore" text from init pulses continuously.
        if (int.Parse(totalPoints) > Configuration.highscoreResult())
        {
            // set configuration
            Configuration.highscoreResult(int.Parse(totalPoints));

            // fade in fade out
            newHighscoreScript.startContinuousTweenInOutAlpha(0.5f);
        }
        else
        {
            // This replaces the "newHighscore" text set in init with the label, a line break and
            // the stored best, then fades it in with a step of 1.5, after the multiplier pair.
            newHighscoreText.Text = Localizer.getString("highscore") + "\n" + Configuration.highscoreResult();
            newHighscoreScript.tweenAlphaTo(1f, 0.5f, 1.5f);
        }
    }

    /// <summary>
    /// Retrieve the setted data
    /// </summary>
    public void init()
    {
        // Copies each value as a string; the numbers are not checked here, only totalPoints is
        // parsed later.
        totalPoints = data["totalPoints"].ToString();
        totalTime = data["totalTime"].ToString();
        totalDestroyedEnemies = data["totalDestroyedEnemies"].ToString();
        totalMultiplier = data["multiplier"].ToString();

        // The labels come from the localizer and the values from data; all of them stay at zero
        // alpha until showTextFields fades them in.
        tryAgainLabelButton.Text = Localizer.getString("tryAgain");
        totalPointsText.Text = totalPoints;
        timeLabelText.Text = Localizer.getString("time");
        timeText.Text = totalTime;
        fishLabelText.Text = Localizer.getString("fish");
        fishText.Text = totalDestroyedEnemies;
        multiplierLabelText.Text = Localizer.getString("multiplier");
        multiplierText.Text = totalMultiplier;
        // This is the default highscore text; showTextFields keeps it only when the score beats
        // the stored best.
        newHighscoreText.Text = Localizer.getString("newHighscore");
    }

    /// <summary>
    /// Asks the main game script to start a new game, then clears the popup manager's messages.
    /// </summary>
    public void onPressTryAgain()
    {
        // new game 
        GameMainScript.instance.startNewGame();
        PopupManager.instance.clearMessages();
    }

    public void onPressMainMenu()
    {
        // show main menu
        GameMainScript.instance.showMainMenu();
        PopupManager.instance.clearMessages();
    }

    public void onPressLeaderboard()
    {
        // Only writes to the Unity console; it has no other effect.
        print("LEADERBOARD");
    }

    void OnDestroy()
    {
        // Undoes the three registrations made in Start so the interaction system drops these
        // buttons when the popup is destroyed.
        InteractionUtils.removeObject(tryAgainButton);
        InteractionUtils.removeObject(mainMenuButton);
        InteractionUtils.removeObject(leaderboardButton);
    }
}
