using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One screen active at a time; each screen has a base panel, and panels opened over it are kept
/// in a stack whose top is the active panel.
/// </summary>
public class UserInterface : CustomUnitySingleton<UserInterface> {

	public GameObject titlescreen;
	public GameObject garage;
	public GameObject game;

	public TransitionAnim transitionAnim;

	public GameObject storePanel;
	public GameObject crosspromotionPanel;
	public GameObject levelSelect;

	GameObject basePanel;
	List<GameObject> openPanels = new List<GameObject>();
	Action transitionCallback;

	/// <summary>
	/// Indexed by ScreenName.
	/// </summary>
	GameObject[] screens { get { return new GameObject[] {titlescreen, garage, game}; } }

	protected override void Start()
	{
		// The title screen shows first, without a transition.
		for(int i = 0; i < screens.Length; i++)
		{
			screens[i].SetActive(i == (int)ScreenName.Titlescreen);
		}
	}

	/// <summary>
	/// Called by each screen on entering: hides every panel opened over the previous base panel.
	/// </summary>
	public void setPanelEnabled()
	{
		foreach(GameObject panel in openPanels)
		{
			panel.SetActive(false);
		}
		openPanels.Clear();
	}

	public void setBasePanel(GameObject panel)
	{
		basePanel = panel;
		Utils.playTween(panel, true);
	}

	/// <summary>
	/// The new panel (if any) shows once the current base panel has hidden, then callback runs.
	/// </summary>
	public void setNewBasePanel(GameObject panel, Action callback = null)
	{
		GameObject oldPanel = basePanel;
		Action showPanel = delegate() {
			basePanel = panel;
			if(panel != null)
			{
				Utils.playTween(panel, true);
			}
			if(callback != null)
			{
				callback();
			}
		};

		if(oldPanel != null)
		{
			Utils.playTween(oldPanel, false, delegate(GameObject a) {
				oldPanel.SetActive(false);
				showPanel();
			});
		}
		else
		{
			showPanel();
		}
	}

	/// <summary>
	/// True only for the panel on top: the last opened panel, or the base panel when none is open.
	/// </summary>
	public bool isPanelActive(GameObject panel)
	{
		GameObject topPanel = openPanels.Count > 0 ? openPanels[openPanels.Count - 1] : basePanel;
		return panel == topPanel;
	}

	public void goToPanel(GameObject panel)
	{
		openPanels.Add(panel);
		Utils.playTween(panel, true);
	}

	/// <summary>
	/// The close button of a panel opened with goToPanel: hides the panel on top.
	/// </summary>
	public void closePanel()
	{
		GameObject topPanel = openPanels[openPanels.Count - 1];
		openPanels.RemoveAt(openPanels.Count - 1);
		Utils.playTween(topPanel, false, delegate(GameObject a) {
			topPanel.SetActive(false);
		});
	}

	/// <summary>
	/// The screen switches behind the transition. Every screen is deactivated first, the target
	/// too, so its OnDisable and OnEnable run again (a restart relies on it). callback runs when the
	/// transition ends.
	/// </summary>
	public void changeScreen(ScreenName screen, GameObject panel = null, Action callback = null)
	{
		transitionAnim.startTransition(delegate() {
			setPanelEnabled();
			basePanel = null;

			foreach(GameObject screenObject in screens)
			{
				screenObject.SetActive(false);
			}
			screens[(int)screen].SetActive(true);

			if(panel != null)
			{
				goToPanel(panel);
			}

			SeltetorGoogleAnalytics.Instance.changeScreen(screen.ToString());
			MobileManager.Instance.rateThisApp();

			transitionCallback = callback;
			transitionAnim.endTransitionAnim();
		});
	}

	/// <summary>
	/// TransitionAnim's end call: runs the callback kept by changeScreen once.
	/// </summary>
	public void endTransition()
	{
		Action callback = transitionCallback;
		transitionCallback = null;
		if(callback != null)
		{
			callback();
		}
	}

	public void completeTransaction(bool success)
	{
		MobileManager.Instance.nativeMessage("Purchase", success ? "Purchase completed!" : "Purchase failed");
	}
}
