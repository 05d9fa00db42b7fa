/*
 * A quit-confirmation panel that stores itself as the static instance in Awake, wires its buttons
 * and then hides itself. OpenPanel toggles it, so a second call while it is shown closes it. The
 * backdrop and Back close it, and Quit hands off to AdsManager.ExitGame.
 */
using UnityEngine; 
using UnityEngine.UI;

public class QuitGamePanel : MonoBehaviour
{
    static QuitGamePanel instance;
    Text Desc; 
        //按钮
    void Awake()
    {
        instance =this;
        transform.GetComponent<Button>().onClick.AddListener(Close);
        transform.Find("BG/Back").GetComponent<Button>().onClick.AddListener(Close);
        transform.Find("BG/Quit").GetComponent<Button>().onClick.AddListener(ExitGame);
        Desc = transform.Find("BG/Text").GetComponent<Text>();

        // The object must start active for Awake to run and set instance; until then OpenPanel
        // does nothing.
        gameObject.SetActive(false);
    }

    public static void OpenPanel()
    {
        if (instance!=null )
        {
            instance.Open(); 
        }
    }

    void Open()
    { 
        if (gameObject.activeSelf)
        {
            Close();
        }
        else
        {
            gameObject.SetActive(true); 
        }
    }

    void Close()
    {   
            gameObject.SetActive(false);  
    }

    void ExitGame()
    { 
        BelteLio.Ads.AdsManager.Instance.ExitGame();
    }
}
