/*
 * Shows a combo popup that turns the game manager's current combo into a score bonus, and sends a
 * power orb toward a board after a big enough combo. comboShow waits three seconds before showing,
 * while comboBreakShow shows at once. Both write the combo into the "Content" text, raise
 * maxComboReached, add the capped bonus to the scene manager's score and reset currentCombo to
 * zero. The shown combo is kept in theLastComboRecieved, which createPowerPiece reads later, so
 * createPowerPiece must run after a show for that combo. Showing and hiding are done by scaling
 * the transform by showSize or hideSize.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ComboPopUp : MonoBehaviour
{
    /// <summary>
    /// Combo from the latest show; it stays after currentCombo is reset to zero, so
    /// createPowerPiece can still use it.
    /// </summary>
    private int theLastComboRecieved;
    public GameObject jsfGameManager;
    public GameObject chainSpawner;
    public GameObject piecesManager;
    public GameObject comboOrbSpawnPos;

    //Locale
    public Sprite normalComboSprite;
    public Sprite korComboSprite;

    [HideInInspector]
    public float hideSize;

    [HideInInspector]
    public float showSize = 1f;

    [HideInInspector]
    public float showSpeed = 5f;

    [HideInInspector]
    public float hideSpeed = 1f;

    [HideInInspector]
    public JSFGameManager gm
    {
        get
        {
            return JSFUtils.gm;
        }
    }

    // Use this for initialization
    void Start()
    {
        immediateHide();
    }

    public void init()
    {
        immediateHide();
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
    }

    public void immediateHide()
    {
        // Scales the popup uniformly; a hideSize of 0 shrinks it to nothing without deactivating
        // it.
        gameObject.transform.localScale = new Vector3(1 * hideSize, 1 * hideSize, 1 * hideSize);
    }

    public void immediateShow()
    {
        gameObject.transform.localScale = new Vector3(1 * showSize, 1 * showSize, 1 * showSize);
    }

    public void comboShow()
    {
        // Restarting cancels any pending delayed show, so calling comboShow again pushes the popup
        // back to three seconds after the latest call.
        StopAllCoroutines();
        StartCoroutine(comboBoxShowEffect());
    }

    public void comboBreakShow()
    {
        // Cancels a pending delayed show from comboShow, so that show cannot fire after this
        // immediate one.
        StopAllCoroutines();

        // Nothing is shown or scored when no combo is running.
        if (jsfGameManager.transform.GetComponent<JSFGameManager>().currentCombo > 0)
        {
            transform.GetComponent<Animator>().Play("ComboBox 1", 0, 0);

            transform.Find("Content").GetComponent<Text>().text = jsfGameManager.transform.GetComponent<JSFGameManager>().currentCombo.ToString();
            theLastComboRecieved = jsfGameManager.transform.GetComponent<JSFGameManager>().currentCombo;

            if (jsfGameManager.transform.GetComponent<JSFGameManager>().maxComboReached < jsfGameManager.transform.GetComponent<JSFGameManager>().currentCombo)
            {
                jsfGameManager.transform.GetComponent<JSFGameManager>().maxComboReached = jsfGameManager.transform.GetComponent<JSFGameManager>().currentCombo;
            }

            // Reads back the number just written into the label, so comboAchieved equals
            // currentCombo.
            var comboAchieved = int.Parse(transform.Find("Content").GetComponent<Text>().text);

            // The bonus grows with the square of the combo: combo 4 gives 4*4*5 = 80, combo 10
            // gives 500, and combo 11 would give 605, which is capped to 500.
            var scoreToAdd = comboAchieved * comboAchieved * 5;

            if (scoreToAdd > 500)
            {
                scoreToAdd = 500;
            }

            chainSpawner.GetComponent<ChainCoinSpawner>().gpsManager.GetComponent<GamePlaySceneManager>().score += scoreToAdd;
            chainSpawner.GetComponent<ChainCoinSpawner>().gpsManager.gameObject.GetComponent<GamePlaySceneManager>().addScoreDisplay(scoreToAdd);
            transform.Find("Plus/Content").GetComponent<Text>().text = scoreToAdd.ToString();

            // Clears the combo so a later show or break does not score it again.
            gm.currentCombo = 0;
        }
    }

    public void createPowerPiece()
    {
        if (gm.GetComponent<JSFWinningConditions>().isGameOver == false)
        {
            //Find out a board where its not a special board
            var selected = gm.GetComponent<JSFWinningConditions>().getRandomBoard();

            // Only combos of 2 or more spawn an orb; the loop keeps drawing random boards and ends
            // only when it draws one whose pd is not special.
            if (theLastComboRecieved >= 2)
            {
                while (selected.pd.isSpecial)
                {
                    selected = gm.gameObject.GetComponent<JSFWinningConditions>().getRandomBoard();
                }

                comboSetPowerOrb(selected, piecesManager.GetComponent<JSFBombPiece>());
            }
        }
    }

    public void comboSetPowerOrb(JSFBoard selected, JSFPieceDefinition thisDefintion)
    {
        // The orb is parented under comboOrbSpawnPos and keeps its local transform values, then it
        // is told which board and piece definition to carry.
        var newPowerOrb = Object.Instantiate(gm.powerOrbEffect);
		newPowerOrb.transform.SetParent(comboOrbSpawnPos.transform,false);
        newPowerOrb.GetComponent<PowerOrb>().setMovement(selected, thisDefintion);
    }

    public void resetComboSetup()
    {
        immediateHide();
    }

    IEnumerator comboBoxShowEffect()
    {
        // Runs the same steps as comboBreakShow, but only after a three-second delay that a new
        // comboShow or comboBreakShow call cancels.
        yield return new WaitForSeconds(3f);

        if (jsfGameManager.transform.GetComponent<JSFGameManager>().currentCombo > 0)
        {
            transform.GetComponent<Animator>().Play("ComboBox 1", 0, 0);

            transform.Find("Content").GetComponent<Text>().text = jsfGameManager.transform.GetComponent<JSFGameManager>().currentCombo.ToString();
            theLastComboRecieved = jsfGameManager.transform.GetComponent<JSFGameManager>().currentCombo;

            if (jsfGameManager.transform.GetComponent<JSFGameManager>().maxComboReached < jsfGameManager.transform.GetComponent<JSFGameManager>().currentCombo)
            {
                jsfGameManager.transform.GetComponent<JSFGameManager>().maxComboReached = jsfGameManager.transform.GetComponent<JSFGameManager>().currentCombo;
            }

            var comboAchieved = int.Parse(transform.Find("Content").GetComponent<Text>().text);

            var scoreToAdd = comboAchieved * comboAchieved * 5;

            if (scoreToAdd > 500)
            {
                scoreToAdd = 500;
            }

            chainSpawner.GetComponent<ChainCoinSpawner>().gpsManager.GetComponent<GamePlaySceneManager>().score += scoreToAdd;
            chainSpawner.GetComponent<ChainCoinSpawner>().gpsManager.gameObject.GetComponent<GamePlaySceneManager>().addScoreDisplay(scoreToAdd);
            transform.Find("Plus/Content").GetComponent<Text>().text = scoreToAdd.ToString();

            gm.currentCombo = 0;
        }
    }

    public void updateLocale() {
        LocaleConfigId localesConfigId = GameState.instance.me.localeConfigId;

        // The Korean locale gets its own title sprite; every other locale uses the normal one.
        switch(localesConfigId) {

        case LocaleConfigId.Korean:
            transform.Find("Title/TitleImage").GetComponent<Image> ().sprite = korComboSprite;
            break;
        default:
            transform.Find("Title/TitleImage").GetComponent<Image> ().sprite = normalComboSprite;
            break;
        }
    }
}
