/*
 * Language picker panel controlled through static Show and Hide on the last awakened instance.
 * Show resets scale, fades in over 0.5s, enables input and pushes the group onto the Android back
 * stack; Hide, also bound to the close button, hides it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectLanguage : MonoBehaviour {
    public Button closeBtn;
    public CanvasGroup canvasGroup;
    public static SelectLanguage Instance;

    // Use this for initialization
    private void Awake()
    {
        Instance = this;


    }


    void Start ()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Hide();
        });
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void OnDestroy()
    {
        Instance = null;
    }

    public static void Show()
    {
        Instance.transform.localScale = Vector3.one;
        Instance.canvasGroup.DOFade( 1,0.5f);
        Instance.canvasGroup.interactable =true;
        Instance.canvasGroup.blocksRaycasts = true;
        AndroidBack.instance.PushBackStack(Instance.canvasGroup, null);
    }

    public static void Hide()
    {
        // Stops a running fade-in so it cannot raise alpha after hiding.
        Instance.canvasGroup.DOKill();
        Instance.canvasGroup.alpha = 0;
        Instance.canvasGroup.interactable = false;
        Instance.canvasGroup.blocksRaycasts = false;
    }

  
}
