/*
 * Fills a game-over tip panel in one of two layouts and binds its single button. Show2 shows the
 * formatted tip with the player's head and a fixed tank icon, and its button only closes the
 * panel; Show3 hides the tank icon and shows the offline text, and its button loads scene index 5,
 * logs a flow event and raises evtGameOver with gotoOffline.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameOverTip : MonoBehaviour {

    public Image headImg;
    public Image tankImg;
    public Text tipTxt;
    public Text tipTxtGoOffline;
    public Button goBt;
    public Text gobtTxt;
    public GameObject rewardLevelObj;

    public void Show2()
    {
        tipTxt.gameObject.SetActive(true);
        tipTxtGoOffline.gameObject.SetActive(false);
        headImg.sprite =    SimpleLoader.LoadHead( PlayerInfoSystem.MyHeadSp.Value);
        tankImg.gameObject.SetActive(true);
        tankImg.sprite = SimpleLoader.LoadTankIcon( "2005");
        // The text for key 244 takes four placeholders, filled as two pairs of opening and closing
        // rich-text color tags.
        tipTxt.text = string.Format(MainMenuUICtrl.getContentTxt("244"), "<color=#FF0000FF>", "</color>", "<color=#FF0000FF>", "</color>");
        // Clearing first keeps repeated calls from stacking handlers on the same button.
        goBt.onClick.RemoveAllListeners();
        goBt.onClick.AddListener(()=> {
            gameObject.SetActive(false);
        });
        gobtTxt.text = MainMenuUICtrl.getContentTxt("243");
    }
    public void Show3() {
        tipTxt.gameObject.SetActive(false);
        tipTxtGoOffline.gameObject.SetActive(true);
        headImg.sprite = SimpleLoader.LoadHead(PlayerInfoSystem.MyHeadSp.Value);
        tankImg.gameObject.SetActive(false);
        tipTxtGoOffline.text = MainMenuUICtrl.getContentTxt("245");
        goBt.onClick.RemoveAllListeners();
        goBt.onClick.AddListener(() => {
            UnityEngine.SceneManagement.SceneManager.LoadScene(5);
            gameObject.SetActive(false);
            FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("m");

            GameEvent.evtGameOver.Invoke(GameOverOperationType.gotoOffline);

        });
        gobtTxt.text = MainMenuUICtrl.getContentTxt("250");
    }


}
