/*
 * Keeps a stack of NGUI popups with zero, one or two buttons. Each Open method writes text into a
 * template panel, points its button click at a method by name, and sets its depth to the current
 * stack size. It then clones the template under PopupsRoot, restarts the clone's alpha and
 * position tweens and pushes the clone. The close methods pop the newest clone, or all of them,
 * destroying each at once or after its TweenScale finishes. LobbyPopup's Base background is shown
 * on open and hidden once the stack is empty, unless a lobby popup is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Self wires the close button to ClosePopup, which removes the newest popup; All wires it to
/// CloseAllPopup.
/// </summary>
public enum CloseType {
  Self,
  All
}

public class PopupManager : MonoBehaviour { 
  public static PopupManager instance;
  
  /// <summary>
  /// Open popup clones, oldest first; the last entry is the one that ClosePopup and
  /// CloseBeforePopup remove, and the count sets each new clone's depth.
  /// </summary>
  public List<GameObject> listPopups;
  public GameObject PopupsRoot;
  public UIPanel Popups2Button;
  public UILabel[] Popups2ButtonTitle;
  public UILabel[] Popups2ButtonContent;
  public UIButton Popups2ButtonYes;
  public UIButton Popups2ButtonNo;
  public UILabel[] Popups2ButtonYesLabel;
  public UILabel[] Popups2ButtonNoLabel;
  public UIPanel Popups1Button;
  public UILabel[] Popups1ButtonTitle;
  public UILabel[] Popups1ButtonContent;
  public UIButton Popups1ButtonBTN;
  public UILabel[] Popups1ButtonBTNLabel;
  public UIPanel Popups0Button;
  public UILabel[] Popups0ButtonTitle;
  public UILabel[] Popups0ButtonContent;
  
  void Start() {	
    if( instance == null ) {
      instance = this;
    }	  
  }

  void OnDestroy() {
    instance = null; 	
  }

  void Update() {
  }
  
  public void Open2Button(MonoBehaviour callBase, string title, string content, 
    string leftBtn, string rightBtn, string leftFnc, CloseType closetype = CloseType.Self ) {
    SetOpenPopupBG();
    for (int i = 0; i < Popups2ButtonTitle.Length; i++)
      Popups2ButtonTitle[i].text = title;
    for (int i = 0; i < Popups2ButtonContent.Length; i++)
      Popups2ButtonContent[i].text = content;
    for (int i = 0; i < Popups2ButtonYesLabel.Length; i++)
      Popups2ButtonYesLabel[i].text = leftBtn;
    for (int i = 0; i < Popups2ButtonNoLabel.Length; i++)
      Popups2ButtonNoLabel[i].text = rightBtn;

    // Set changes the template's first onClick entry, so the template must already have one, and
    // every later clone copies that target. The left button calls leftFnc on callBase by name, and
    // closing the popup is left to that method.
    Popups2ButtonYes.onClick[0].Set( callBase, leftFnc);
    if( closetype == CloseType.All) Popups2ButtonNo.onClick[0].Set(this, "CloseAllPopup");
    else Popups2ButtonNo.onClick[0].Set(this, "ClosePopup");
    // Depth equals the stack size before the push, so with two popups open the new one gets depth
    // 2 and draws above them.
    Popups2Button.depth = listPopups.Count;
    GameObject btn = Instantiate(Popups2Button.gameObject);
    btn.transform.parent = this.PopupsRoot.transform;
    btn.transform.localPosition = Vector3.zero;
    btn.transform.localScale = Vector3.one;
    // Each clone is switched active here, so the template itself can stay inactive.
    btn.active = true;
    
    TweenAlpha alpha = btn.GetComponent<TweenAlpha>();
    TweenPosition position = btn.GetComponent<TweenPosition>();
    alpha.enabled = true;
    position.enabled = true;
    // Resetting the alpha and position tweens replays the opening animation on each clone from its
    // start.
    alpha.ResetToBeginning();
    position.ResetToBeginning();
    
    listPopups.Add(btn);
  }
  

  public void Open1Button(string title, string content, string Btn) {
    SetOpenPopupBG();
    for (int i = 0; i < Popups1ButtonTitle.Length; i++)
      Popups1ButtonTitle[i].text = title;
    for (int i = 0; i < Popups1ButtonContent.Length; i++)
      Popups1ButtonContent[i].text = content;
    for (int i = 0; i < Popups1ButtonBTNLabel.Length; i++)
      Popups1ButtonBTNLabel[i].text = Btn;
    
    // This overload's button always closes only the newest popup.
    Popups1ButtonBTN.onClick[0].Set(this, "ClosePopup");
    Popups1Button.depth = listPopups.Count;
    GameObject btn = Instantiate(Popups1Button.gameObject);
    btn.transform.parent = this.PopupsRoot.transform;
    btn.transform.localPosition = Vector3.zero;
    btn.transform.localScale = Vector3.one;
    btn.active = true;
    
    TweenAlpha alpha = btn.GetComponent<TweenAlpha>();
    TweenPosition position = btn.GetComponent<TweenPosition>();
    alpha.enabled = true;
    position.enabled = true;
    alpha.ResetToBeginning();
    position.ResetToBeginning();
    
    listPopups.Add(btn);
  }

  public void Open1Button(string title, string content, string Btn, CloseType closetype) {
    SetOpenPopupBG();
    for (int i = 0; i < Popups1ButtonTitle.Length; i++)
      Popups1ButtonTitle[i].text = title;
    for (int i = 0; i < Popups1ButtonContent.Length; i++)
      Popups1ButtonContent[i].text = content;
    for (int i = 0; i < Popups1ButtonBTNLabel.Length; i++)
      Popups1ButtonBTNLabel[i].text = Btn;
    
    if( closetype == CloseType.All) Popups1ButtonBTN.onClick[0].Set(this, "CloseAllPopup");
    else Popups1ButtonBTN.onClick[0].Set(this, "ClosePopup");
    Popups1Button.depth = listPopups.Count;
    GameObject btn = Instantiate(Popups1Button.gameObject);
    btn.transform.parent = this.PopupsRoot.transform;
    btn.transform.localPosition = Vector3.zero;
    btn.transform.localScale = Vector3.one;
    btn.active = true;
    
    TweenAlpha alpha = btn.GetComponent<TweenAlpha>();
    TweenPosition position = btn.GetComponent<TweenPosition>();
    alpha.enabled = true;
    position.enabled = true;
    alpha.ResetToBeginning();
    position.ResetToBeginning();
    
    listPopups.Add(btn);
  }

  public void Open1Button(MonoBehaviour callBase, string title, string content, string Btn, string Fnc) {
    SetOpenPopupBG();
    for (int i = 0; i < Popups1ButtonTitle.Length; i++)
      Popups1ButtonTitle[i].text = title;
    for (int i = 0; i < Popups1ButtonContent.Length; i++)
      Popups1ButtonContent[i].text = content;
    for (int i = 0; i < Popups1ButtonBTNLabel.Length; i++)
      Popups1ButtonBTNLabel[i].text = Btn;

    // The button only calls Fnc on callBase; closing the popup is left to that method or to other
    // code.
    Popups1ButtonBTN.onClick[0].Set( callBase, Fnc );
    Popups1Button.depth = listPopups.Count;
    GameObject btn = Instantiate(Popups1Button.gameObject);
    btn.transform.parent = this.PopupsRoot.transform;
    btn.transform.localPosition = Vector3.zero;
    btn.transform.localScale = Vector3.one;
    btn.active = true;
    
    TweenAlpha alpha = btn.GetComponent<TweenAlpha>();
    TweenPosition position = btn.GetComponent<TweenPosition>();
    alpha.enabled = true;
    position.enabled = true;
    alpha.ResetToBeginning();
    position.ResetToBeginning();
    
    listPopups.Add(btn);
  }
  
  public void Open0Button(string title, string content, float waitTime) {
    SetOpenPopupBG();
    for (int i = 0; i < Popups0ButtonTitle.Length; i++)
      Popups0ButtonTitle[i].text = title;
    for (int i = 0; i < Popups0ButtonContent.Length; i++)
      Popups0ButtonContent[i].text = content;
    
    Popups0Button.depth = listPopups.Count;
    GameObject btn = Instantiate(Popups0Button.gameObject);
    btn.transform.parent = this.PopupsRoot.transform;
    btn.transform.localPosition = Vector3.zero;
    btn.transform.localScale = Vector3.one;
    btn.active = true;
    // This clone is pushed before its tweens start, unlike the button popups; the timer below
    // closes this particular clone, not the newest one.
    listPopups.Add(btn);

    TweenAlpha alpha = btn.GetComponent<TweenAlpha>();
    TweenPosition position = btn.GetComponent<TweenPosition>();
    alpha.enabled = true;
    position.enabled = true;
    alpha.ResetToBeginning();
    position.ResetToBeginning();
    
    StartCoroutine(waitClose(waitTime, btn));
  }

  public void ClosePopup() {
    if (listPopups.Count > 0) {
      // Only the newest popup closes. One without TweenScale goes at once; one with it stays in
      // listPopups until postClosePopup removes it.
      GameObject target = listPopups[listPopups.Count - 1];
      TweenScale scale = target.GetComponent<TweenScale>();
      if( scale == null ) {
        listPopups.Remove(target);
        Destroy(target);
        SetClosePopupBG();  
      } else {
        StartCoroutine(postClosePopup(scale));
      }
    }	  
  }

  /// <summary>
  /// Plays the popup's scale tween and polls each frame until the tween turns itself off, which an
  /// NGUI tweener does when a play ends. It then restarts and disables the scale tween and resets
  /// the alpha and position tweens. Finally it removes and destroys the popup in that same frame
  /// and updates the background.
  /// </summary>
  public IEnumerator postClosePopup( TweenScale scale ) {
    scale.enabled = true;
    while(true)
    {
      
      if( scale.enabled == false ) {
        scale.enabled = true;
        scale.ResetToBeginning();
        scale.Play();
        
        scale.enabled = false;
        
        TweenAlpha alpha = scale.gameObject.GetComponent<TweenAlpha>();
        TweenPosition position = scale.gameObject.GetComponent<TweenPosition>();
        
        alpha.enabled = true;
        position.enabled = true;
        
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        
        
        break;
      }
      
      yield return null;
    }
    
    listPopups.Remove( scale.gameObject );
    Destroy( scale.gameObject );
    SetClosePopupBG();
  }
  
  public void CloseAllPopup() {
    // Walks from the end so that removing entry i leaves the lower, unvisited indices in place.
    // Popups with TweenScale stay listed until their coroutines finish, so the background is
    // hidden only when the last one goes.
    for(int i = listPopups.Count - 1; i >= 0; i--) {
      GameObject target = listPopups[i];
      TweenScale scale = target.GetComponent<TweenScale>();
      if( scale == null ) {
        listPopups.Remove(target);
        Destroy(target);
        SetClosePopupBG();      
      } else {
        StartCoroutine(postClosePopup(scale));
      }
    }
    
    // A lobby popup open behind these popups is closed too.
    if( LobbyPopup.instance != null && LobbyPopup.instance.openPopup ) {
      LobbyPopup.instance.ClosePopup( null );
    }
  }

  /// <summary>
  /// Back-style close: removes the newest popup, or else closes an open lobby popup. With neither
  /// open, it opens a two-button popup of text ids 47 to 50 whose left button calls StartExit on
  /// Lobby.
  /// </summary>
  public void CloseBeforePopup() {
    if (listPopups.Count > 0) {
      GameObject target = listPopups[listPopups.Count - 1];
      TweenScale scale = target.GetComponent<TweenScale>();      
      if( scale == null ) {
        listPopups.Remove(target);
        Destroy(target);
        SetCloseBeforePopupBG();  
      } else {
        StartCoroutine(postBeforeClosePopup(scale));
      }
    } else if( LobbyPopup.instance != null && LobbyPopup.instance.openPopup ) {
      LobbyPopup.instance.ClosePopup( null );
      SetCloseBeforePopupBG();
    } else {
      PopupManager.instance.Open2Button(Lobby.instance, TextContainer.instance.GetString(47), TextContainer.instance.GetString(48), 
          TextContainer.instance.GetString(49), TextContainer.instance.GetString(50), "StartExit" );
    }
  }

  /// <summary>
  /// Follows the same steps as postClosePopup, but ends with SetCloseBeforePopupBG.
  /// </summary>
  public IEnumerator postBeforeClosePopup( TweenScale scale ) {
    scale.enabled = true;
    while(true)
    {      
      if( scale.enabled == false ) {
        scale.enabled = true;
        scale.ResetToBeginning();
        scale.Play();
        
        scale.enabled = false;
        
        TweenAlpha alpha = scale.gameObject.GetComponent<TweenAlpha>();
        TweenPosition position = scale.gameObject.GetComponent<TweenPosition>();
        
        alpha.enabled = true;
        position.enabled = true;
        
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        
        
        break;
      }
      
      yield return null;
    }
    
    listPopups.Remove( scale.gameObject );
    Destroy( scale.gameObject );
    SetCloseBeforePopupBG();
  }
  
  IEnumerator waitClose(float time, GameObject obj) {
    yield return new WaitForSeconds(time);
    // A popup already destroyed, for example by CloseAllPopup, compares equal to null in Unity, so
    // the timer ends without acting.
    if( obj == null ) yield break;
    
    TweenScale scale = obj.GetComponent<TweenScale>();     
    
    if( scale == null ) {
       listPopups.Remove(obj);
        Destroy(obj);
        SetClosePopupBG();       
    } else {
      StartCoroutine(postClosePopup(scale));
    }
  }

  void SetOpenPopupBG() {
    // The background is shown only when a LobbyPopup exists and its own popup is not open; with no
    // LobbyPopup nothing happens.
    if( LobbyPopup.instance != null && LobbyPopup.instance.openPopup ) return;
    
    if( LobbyPopup.instance != null && !LobbyPopup.instance.openPopup ) {
      LobbyPopup.instance.Base.active = true;
    }
  }

  void SetCloseBeforePopupBG() {
    // Hides the background only once no popups remain and no lobby popup is open.
    if( listPopups.Count > 0 ) return;
    
    if( LobbyPopup.instance != null && !LobbyPopup.instance.openPopup ) {
      LobbyPopup.instance.Base.active = false;
    }
  }
  
  /// <summary>
  /// Applies the same rule as SetCloseBeforePopupBG; it is called after ClosePopup, CloseAllPopup
  /// and timer closes.
  /// </summary>
  void SetClosePopupBG() {
    if( listPopups.Count > 0 ) return;
    if( LobbyPopup.instance != null && !LobbyPopup.instance.openPopup ) {
      LobbyPopup.instance.Base.active = false;
    }
  }
}
