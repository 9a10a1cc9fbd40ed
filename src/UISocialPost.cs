/*
 * Shows a centered post window with editable text, the loaded screenshot and the user name, plus a
 * login window, each drawn in OnGUI while its open flag is set. ShowPostWindow and ShowLoginWindow
 * set those flags and the target service, and the post path also loads the image file
 * asynchronously. Post and Login pass the text, the image path or the credentials to the Facebook
 * or Twitter binding, chosen by the exact service string.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;

[ExecuteInEditMode]
public class UISocialPost : MonoBehaviour {
	
	public GUISkin skin;
	
	public Rect postWindowRect = new Rect(10, 10, 488, 328);
	public string postText = "Look at my awesome screenshot!";
	private Texture2D screenshot;
	
	public bool openPostWindow = false;
	public bool openLoginWindow = false;
	
	private string username = string.Empty;
	private string toService = string.Empty;
	private string toImage = string.Empty;
	
	private string password = string.Empty;
	public Rect loginWindowRect = new Rect(10, 10, 321, 182);
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI()
	{
		GUI.skin = skin;
		
		if(openPostWindow == true)
		{	
			// Recentering every frame overrides any position GUI.Window returns, so the window
			// stays in the middle of the screen.
			postWindowRect = new Rect(Screen.width / 2 - postWindowRect.width / 2, Screen.height / 2 - postWindowRect.height / 2, postWindowRect.width, postWindowRect.height);

			// On these device generations the screen turns to LandscapeLeft while the window is
			// open, and Cancel restores Portrait.
			if(iPhoneSettings.generation == iPhoneGeneration.iPhone3GS || iPhoneSettings.generation == iPhoneGeneration.iPhone4 || iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen)
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			
			postWindowRect = GUI.Window(1, postWindowRect, SocialPostWindow, string.Empty, skin.GetStyle("socialpost"));
		}
		if(openLoginWindow == true)
		{
			loginWindowRect = new Rect(Screen.width / 2 - loginWindowRect.width / 2, Screen.height / 2 - loginWindowRect.height / 2, loginWindowRect.width, loginWindowRect.height);
			
			loginWindowRect = GUI.Window(2, loginWindowRect, SocialPostLogin, string.Empty, skin.GetStyle("socialLogin"));
		}
	}
	
	public void ShowPostWindow(string imagePath, string service, string user)
	{
		openPostWindow = true;
		username = user;
		toImage = imagePath;
		toService = service;
		StartCoroutine(GetImageFromFile(toImage));
	}
	
	public void ShowLoginWindow(string service)
	{
		openLoginWindow = true;
		toService = service;
	}
	
	IEnumerator GetImageFromFile(string path)
	{
		// The path is turned into a file URL, and the texture is assigned only after the load has
		// finished.
		WWW www = new WWW("file://" + path);
		yield return www;
		
		// Each load makes a new texture, so the one it replaces is destroyed.
		if(screenshot != null)
			Destroy(screenshot);
		screenshot = www.texture;
		www.Dispose();
	}
	
	void SocialPostWindow(int windowID)
	{
		GUILayout.Space (26);
		
		// The TextArea caps input at 140 characters, so the remaining count shown below cannot
		// drop under 0 through typing.
		postText = GUILayout.TextArea(postText, 140, GUILayout.MinWidth(450), GUILayout.MinHeight(200), GUILayout.MaxHeight(200));
		GUI.Label (new Rect(428, 148, 80, 40), (140 - postText.Length).ToString());
			
		if(screenshot != null)
			GUI.DrawTexture(new Rect(349, 186, 122, 122), screenshot, ScaleMode.ScaleAndCrop, false, 1.0f);
		GUI.DrawTexture(new Rect(368, 133, 127, 118), skin.GetStyle("attachmentClip").normal.background, ScaleMode.ScaleToFit, true, 1.0f);
		
		GUI.Label (new Rect(135, 178, 400, 40), username);
		
		if(GUI.Button (new Rect(2, 237, 177, 81), "Post"))
		{
			// Any other service string makes Post do nothing, and Post leaves the window open.
			if(toService == "Facebook")
			{
				FacebookBinding.postImage(toImage, postText);
			}
			else if(toService == "Twitter")
			{
				TwitterBinding.postStatusUpdate(postText, toImage);
			}
		}
		
		if(GUI.Button (new Rect(172, 237, 177, 81), "Cancel"))
		{
			postText = "Look at my awesome screenshot!";
			openPostWindow = false;
			
			if(iPhoneSettings.generation == iPhoneGeneration.iPhone3GS || iPhoneSettings.generation == iPhoneGeneration.iPhone4 || iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen)
				Screen.orientation = ScreenOrientation.Portrait;	
		}
	}
	
	void SocialPostLogin(int windowID)
	{		
		GUILayout.Space (36);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label ("Username:");
		// A negative space pulls the next control back toward the previous one.
		GUILayout.Space(-50);
		username = GUILayout.TextField(username, GUILayout.MinWidth (170), GUILayout.MaxWidth (170));
		GUILayout.EndHorizontal();
		GUILayout.Space(-10);
		GUILayout.BeginHorizontal();
		GUILayout.Label ("Password:");
		GUILayout.Space(-150);
		// The password is masked with asterisks and limited to 25 characters.
		password = GUILayout.PasswordField(password, '*', 25, GUILayout.MinWidth (170), GUILayout.MaxWidth (170));
		GUILayout.EndHorizontal();
		
		GUILayout.Space (-15);
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(-15);
		
		// The button is evaluated first, so Login is drawn for every service but only acts for
		// Twitter.
		if(GUILayout.Button("Login") && toService == "Twitter")
		{
			TwitterBinding.login(username, password);
		}
		if(GUILayout.Button("Cancel"))
		{
			openLoginWindow = false;
		}
		GUILayout.EndHorizontal();
	}
}
