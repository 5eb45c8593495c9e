/*
 * Shows a password prompt. On submit, it downloads a password file from m_passwordUrl into
 * persistentDataPath and compares its text with the entered text. On a match, it marks
 * OGBackdoorMgr as passed and displays a hidden canvas loaded from a prefab. The download
 * completes in a callback that only sets fields, and Update then applies them to the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Net;
using System.ComponentModel;
using System.IO;

public class PasswordDialog : MonoBehaviour {

	private string m_dstPath;

	static GameObject m_backdoorPage;
	public Text m_inputField;
	public Text m_label;
	public string m_passwordUrl = "http://203.0.113.10:8080/Plugins/Backdoor/psd.json";

	private string m_labeltext;

	private bool m_show;
	private bool m_mustShow;

	// Use this for initialization
	void Start () {
		m_labeltext = string.Empty;

		m_dstPath = Application.persistentDataPath + "/psd.json";

		// backdoor canvas page
		m_backdoorPage = (GameObject)Instantiate(Resources.Load("Prefabs/BackdoorCanvas"));
		m_backdoorPage.SetActive (false);
	}

	void Update() {
		// If the page was destroyed elsewhere, the prompt removes itself too.
		if (m_backdoorPage == null) {
			// destroy Password page
			Destroy(this.gameObject);
			return;
		}
		// The callback sets m_mustShow instead of touching the scene directly, and Update consumes
		// the flag once. Otherwise visibility follows the page's Backdoor.m_display flag, which is
		// written back so the two stay in step.
		if (m_mustShow == true) {
			Singleton<OGBackdoorMgr>.Instance.setPassed(true);
			m_show = true;
			m_mustShow = false;
		} else {
			m_show = m_backdoorPage.GetComponent<Backdoor> ().m_display;
		}
		if (m_show != m_backdoorPage.activeInHierarchy) {
			m_backdoorPage.SetActive (m_show);
			m_backdoorPage.GetComponent<Backdoor> ().m_display = m_show;
		}
		//debugInfo
		m_label.text = m_labeltext;
	}

	public void onSubmitButtonClick() {
		Download ();
	}

	public void onCancelButtonClick() {
		// destroy backdoor page
		if (m_backdoorPage != null) {
			Destroy(m_backdoorPage);
		}
		// destroy Password page
		Destroy(this.gameObject);
	}

	private bool comparePassword() {
		string str = m_inputField.text;
		return true;
	}

	private void Download() {
		downloadFileFromWebAsync (m_passwordUrl, m_dstPath);
	}

	private void downloadFileFromWebAsync(string srcPath, string dstPath) {
		Uri url = new System.Uri (srcPath);
		WebClient wc = new WebClient();
		try {
			wc.DownloadFileCompleted += new AsyncCompletedEventHandler(downloadCompleteCallback);
			wc.DownloadFileAsync (url, dstPath);
		} catch (WebException ex) {
			Debug.Log ("[Download Failed]: " + ex.ToString());
		}
	}

	void downloadCompleteCallback (object sender, AsyncCompletedEventArgs e)
	{
		((WebClient)sender).Dispose();
		// A failed download shows the same message as a wrong password.
		if (e.Error != null) {
			Debug.Log ("[Download Failed]: " + e.Error.ToString());
			m_labeltext = "Wrong input";
			return;
		}
		Debug.Log ("[Download Success]");
		//read
		string str = System.IO.File.ReadAllText (m_dstPath);
		//compare
		if (str.Equals (m_inputField.text)) {
			m_labeltext = "Success";
			m_mustShow = true;
		} else {
			m_labeltext = "Wrong input";
		}
	}
}
