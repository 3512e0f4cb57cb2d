/*
 * Shows the end-of-game panel and turns a button press into a scene change. The ExitGame signal
 * opens the panel. Button 1 chooses a restart and button 2 the main menu, and both play the exit
 * animation and emit FadeOut. When FadeOutComplete arrives, DoAction waits 2.5 s and loads the
 * chosen scene. highscoreCheck can instead fetch the current high score and show the score
 * submission extras if this run beats it.
 */
using System.Collections;
using System.Collections.Generic;
using Uno;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;


namespace CustomLorvavioScript
{
public class EndGamePanel : MonoBehaviour
{
    public GameObject panel;
    public GameObject scoreSubmission;
    public GameObject helper;
    public GameObject submitText;
    public GameObject highScoreAnnounce;
    public Animator m_animator;
    /// <summary>
    /// True only while the panel accepts a choice; the first press clears it so a second press
    /// can't re-trigger the exit.
    /// </summary>
    public bool enableInput = false;
    /// <summary>
    /// Holds the choice between the press and FadeOutComplete; false means reload the current
    /// scene.
    /// </summary>
    bool goBackToMenu = false;
    
    [ContextMenu("EnterPanel")]
    void EnterPanel(){
        panel.SetActive(true);
        enableInput = true;
        m_animator.SetTrigger("DirectionsON");
    }

    /// <summary>
    /// Toggles the submission UI and its input together, so submission input is off whenever its
    /// panel is hidden.
    /// </summary>
    public void enableExtraPanel(bool state){
        scoreSubmission.SetActive(state);
        scoreSubmission.GetComponent<ScoreSubmission>().enableInput = state;
        highScoreAnnounce.SetActive(state);
        helper.SetActive(state);
        submitText.SetActive(state);
    }

    IEnumerator highscoreCheck(){
        UnityWebRequest www = UnityWebRequest.Get("http://203.0.113.130:1880/currentHighscores");

        yield return www.SendWebRequest();

          
        // On a network or HTTP error the regular panel is shown so the game can still be exited.
        if(www.isNetworkError == false && www.isHttpError == false) {
            // The response body is read as an ASCII integer. A stored 1200 against a score of 1500
            // shows the extras, while a stored 1500 or more shows the regular panel. The extras
            // branch doesn't call EnterPanel, so this panel's input stays off and DirectionsON
            // isn't triggered.
            if(int.Parse(System.Text.Encoding.ASCII.GetString(www.downloadHandler.data)) < scoreSubmission.GetComponent<ScoreSubmission>().sm.score){
                panel.SetActive(true);
                enableExtraPanel(true);
            } else{
                EnterPanel();
            }
        } else {
            Debug.Log(www.error);
            EnterPanel();
        }
    }

    void checkHighscore(){
        StartCoroutine(highscoreCheck());
    }

    void Awake()
    {
        SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInput);
        SignalManager.Instance.SubscribeToSignal("FadeOutComplete", DoAction);
        SignalManager.Instance.SubscribeToSignal("kHideInstructions", HideInstructions);
        SignalManager.Instance.SubscribeToSignal("ExitGame", EnterPanel);
    }

    void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInput);
        SignalManager.Instance.UnsubscribeToSignal("FadeOutComplete", DoAction);
        SignalManager.Instance.UnsubscribeToSignal("kHideInstructions", HideInstructions);
        SignalManager.Instance.UnsubscribeToSignal("ExitGame", EnterPanel);
    }

    void OnInput(InputEvent inputEvent)
    {
        if (enableInput)
        {
            if (inputEvent.id == InputEvent.eID.BUTTON_1)
            {
                // Only the pressed state acts, so releases and holds are ignored.
                if (InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
                {
                    goBackToMenu = false;

                    enableInput = false;
                    m_animator.SetTrigger("Exit");
                    SignalManager.Instance.EmitSignal("FadeOut");
                }
            }
            else if (inputEvent.id == InputEvent.eID.BUTTON_2){
                {
                    if (InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
                    {
                        goBackToMenu = true;

                        enableInput = false;
                        m_animator.SetTrigger("Exit");
                        SignalManager.Instance.EmitSignal("FadeOut");
                    }
                }
            }
        }
    }

    [ContextMenu("TestDoAction")]
    void TestDoAction(){
        m_animator.SetTrigger("Exit");
        SignalManager.Instance.EmitSignal("FadeOut");
    }

    void DoAction(){
        // Both choices wait the same 2.5 s before loading.
        if (goBackToMenu){
           StartCoroutine(FadeAndExit(GoBackToMainMenu));
        } else{
           StartCoroutine(FadeAndExit(RestartGame));
        }
    }

    void HideInstructions(){
        m_animator.SetTrigger("Exit");
    }

    void GoBackToMainMenu(){
        SceneManager.LoadScene ("MainMenu");
    }

    void RestartGame(){
        // Restart reloads the active scene by name.
        SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
    }

    IEnumerator FadeAndExit(System.Action toCall = null)
    {
        yield return new WaitForSeconds(2.5f);
        toCall?.Invoke();
    }
}
}
