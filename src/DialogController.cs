/*
 * Shows a modal dialog either as a Yes/No question or as a single-OK message. It opens through the
 * animator's "opened" flag, and each button's own handler closes it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DialogController : MonoBehaviour
{
	public Text caption;
	public Button yesButton;
	public Button noButton;
	public Button OKButton;
	
	Animator anim;
	
	private void Awake()
	{
		anim = GetComponent<Animator>();
	}
			
	public void DoModal(string caption, UnityEngine.Events.UnityAction yesEvent, UnityEngine.Events.UnityAction noEvent)
	{
		this.caption.text = caption;
		// Only the buttons of the chosen mode are visible, so handlers left on the hidden buttons
		// cannot be clicked.
		OKButton.gameObject.SetActive( false );
		yesButton.gameObject.SetActive( true );
		noButton.gameObject.SetActive( true );
		
		anim.SetBool( "opened", true );
		
		// Clears listeners added by earlier calls so callbacks from a previous dialog don't fire
		// again. Persistent listeners set in the inspector are kept.
		yesButton.onClick.RemoveAllListeners();
		if ( yesEvent != null )
		{
			yesButton.onClick.AddListener(yesEvent);
		}
		// Registered after the caller's action, so a null action still leaves a button that closes
		// the dialog.
		yesButton.onClick.AddListener(OnClickYes);
		
		noButton.onClick.RemoveAllListeners();
		if ( noEvent != null )
		{
			noButton.onClick.AddListener(noEvent);
		}
		noButton.onClick.AddListener(OnClickNo);
	}
	
	public void DoModal(string caption, UnityEngine.Events.UnityAction OKEvent)
	{
		this.caption.text = caption;
		OKButton.gameObject.SetActive( true );
		yesButton.gameObject.SetActive( false );
		noButton.gameObject.SetActive( false );

		anim.SetBool("opened", true);

		OKButton.onClick.RemoveAllListeners();
		if ( OKEvent != null )
		{
			OKButton.onClick.AddListener(OKEvent);
		}
		OKButton.onClick.AddListener(OnClickOK);
	}
	
	/// <summary>
	/// These three close handlers are identical. Each is tied to its own button so the dialog
	/// always closes, whichever action was attached.
	/// </summary>
	void OnClickOK()
	{
		anim.SetBool("opened", false);
	}
	
	void OnClickYes()
	{
		anim.SetBool("opened", false);
	}
	
	void OnClickNo()
	{
		anim.SetBool("opened", false);
	}
}
