/*
 * Shows the options screen: a username field whose changes are sent to the server, a button back
 * to the Carousel scene, and a support link that opens in the browser. Start copies the stored
 * name into both username and origUsername, and the save button appears only while the two differ;
 * updateName brings them back into line once the server answers ok.
 */
using UnityEngine;
using System.Collections;

public class OptionsMenuScript : MonoBehaviour {

	public GUISkin menuSkin;
	public GUISkin optionsSkin;
	public Texture2D background;
	public AudioClip buttonClick;
	
	/// <summary>
	/// Last name the server accepted; it is compared with username to decide whether to show the
	/// save button.
	/// </summary>
	private string origUsername = string.Empty;
	private string username = string.Empty;
	private string secret = string.Empty;
	
	void Start () {
		if (PersistentData.username != null) {
			username = string.Copy (PersistentData.username);
			origUsername = string.Copy (PersistentData.username);
		}
		if (PersistentData.secret != null) {
			secret = string.Copy (PersistentData.secret);
		}
	}
	
	void Update () {}

	void OnGUI () {
		GUI.skin = menuSkin;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width/1024f, Screen.height/768f, 1));
		GUI.DrawTexture(new Rect(0, 0, 1024, 768), background);
		
		GUI.Label(new Rect(50,40,400,60), "Username");
		GUI.Label(new Rect(50,115,550,90), 
				"Set your user name. This is the name that appears in the tournament list.",
				menuSkin.customStyles[0]);
		// The field accepts at most 32 characters.
		username = GUI.TextField(new Rect(60, 240, 400, 60), username, 32);
		// Because of the && order, the save button is drawn, and can be pressed, only when the
		// name has changed.
		if (!username.Equals(origUsername) && GUI.Button(new Rect(60, 310, 400, 60), string.Empty, optionsSkin.customStyles[0])) {
			AudioSource.PlayClipAtPoint(buttonClick, camera.transform.position);
			StartCoroutine (updateName(username));
		}

		if (GUI.Button(new Rect(30,680,256,64), string.Empty, menuSkin.customStyles[1])) {
			AudioSource.PlayClipAtPoint(buttonClick, camera.transform.position);
			Application.LoadLevel("Carousel");
		}
	  
    	GUI.Label(new Rect(580,615,500,40), "Have a question?", menuSkin.customStyles[0]);
	    if (GUI.Button(new Rect(580,670,400,60), string.Empty, optionsSkin.customStyles[1])) {
	      AudioSource.PlayClipAtPoint(buttonClick, camera.transform.position);  
	      Application.OpenURL("http://www.slotstudio.example/support/contact-us/");
	    }
	}
	
	public IEnumerator updateName (string newName) {
		string url = GameData.server + "/set_username.php";
		url = url + "?uid=" + WWW.EscapeURL(PersistentData.userId.ToString());
		url = url + "&secret=" + WWW.EscapeURL(PersistentData.secret);
		url = url + "&username=" + WWW.EscapeURL(newName);
		WWW www = new WWW(url);
		yield return www;
		// Only a status of ok stores the name and hides the save button; any other reply leaves
		// the edit in place so it can be sent again.
		if ("ok".Equals(new JSONObject(www.text).getString("status"))) {
			PersistentData.username = newName;
			PlayerPrefs.SetString("username", newName);
			origUsername = string.Copy(newName);
		}
	}
}
