/*
 * Runs the login and community screens against a GameServer started for each test. Launch points
 * the game at that server through a registered Settings/Server text, stores builders for the Login
 * and Community scenes and registers the change-password popup. Other players are made by posting
 * forms straight to the server, and Account returns their session. The tests sign in through the
 * Login screen, then use the add-friend input both for friend names and for promo codes starting
 * with "#". They check texts, lit card parts, card 176, money and tokens, then relaunch on the
 * save folder to see what was kept.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine;
using Xunit;

public class CommunityTests
{
	/// <summary>
	/// One client serves every direct request to the servers of all tests.
	/// </summary>
	static readonly HttpClient Http = new HttpClient();

	// The game started on a save folder and pointed at the server, with the scenes these jobs open.
	static void Launch(GameServer server, string save)
	{
		GameHost.Launch(save);
		Resources.Register("Settings/Server", new TextAsset(server.Url));
		EngineHost.Scenes["Login"] = BuildLogin;
		EngineHost.Scenes["Community"] = BuildCommunity;
		GameHost.GainPopup();
		// The password popup has Old and New inputs at its root, and a PwPopup box holding Title,
		// OK at (100, 300) and Back_Button at (300, 300).
		GameObject pw = new GameObject("PwPopupPrefab");
		Child(pw, "Old", typeof(UIInput));
		Child(pw, "New", typeof(UIInput));
		GameObject box = Child(pw, "PwPopup");
		Child(box, "Title", typeof(tk2dTextMesh));
		Child(box, "OK", typeof(Button)).transform.position = new Vector3(100, 300, 0);
		Child(box, "Back_Button", typeof(Button)).transform.position = new Vector3(300, 300, 0);
		box.AddComponent<PwPopup>();
		Resources.Register("Prefab/Popup/PwPopupPrefab", pw);
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = GameHost.Object(name, Vector3.zero, parent);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static void BuildLogin()
	{
		// Each input gets a Label child, which Type writes to.
		foreach (string input in new[] { "Login", "Password", "Name" })
			Child(new GameObject(input), "Label", typeof(UILabel));
		GameObject popup = new GameObject("LoginPopUp");
		Child(popup, "Title", typeof(tk2dTextMesh));
		string[] buttons = { "OK", "OKFB", "Signup", "PW", "Back_Button" };
		for (int i = 0; i < buttons.Length; i++)
			Child(popup, buttons[i], typeof(Button)).transform.position = new Vector3(200 * i + 100, 100, 0);
		Child(GameObject.Find("OK"), "Label", typeof(tk2dTextMesh));
		popup.AddComponent<LoginPopUp>();
	}

	static void BuildCommunity()
	{
		// The camera starts at depth 1; the add-friend test expects -5 after the gain popup.
		GameObject camera = new GameObject("Camera");
		camera.AddComponent<Camera>().depth = 1;
		Child(new GameObject("Root1"), "Input", typeof(UILabel));
		addFriendName add = new GameObject("Add").AddComponent<addFriendName>();
		add.inputText = GameObject.Find("Input").transform;
		add._camera = camera;
		GameObject parts = new GameObject("Parts");
		// Six parts, named 2 to 7, start black; a test counts the white ones as lit.
		for (int i = 2; i < 8; i++)
			Child(parts, i.ToString(), typeof(tk2dSprite)).GetComponent<tk2dSprite>().color = Color.black;
		parts.AddComponent<GetCardPart>();
		GameHost.Button<ChangePWButton>("ChangePW", new Vector3(500, 500, 0));
	}

	/// <summary>
	/// Writes to the UILabel under the input's Label child, where the Login scene keeps the typed
	/// text.
	/// </summary>
	static void Type(string input, string text) { GameObject.Find(input).transform.FindChild("Label").GetComponent<UILabel>().text = text; }
	static void Press(string button) { GameHost.Tap(GameObject.Find(button)); }
	static tk2dTextMesh Title { get { return GameObject.Find("Title").GetComponent<tk2dTextMesh>(); } }
	static string Input { get { return GameObject.Find("Input").GetComponent<UILabel>().text; } }
	/// <summary>
	/// Fails the test if the condition never holds within RunUntil's run.
	/// </summary>
	static void Until(Func<bool> done) { Assert.True(EngineHost.RunUntil(done)); }
	/// <summary>
	/// Copies of card 176 summed over every collection entry holding it.
	/// </summary>
	static int Nb176 { get { return RunTimeData.PlayerCollection.Where(c => c.Card.id == 176).Sum(c => c.Nb); } }

	// A request from another player's device.
	static string Post(GameServer s, string path, string form)
	{
		// Blocks on the reply and returns its body as text.
		return Http.PostAsync(s.Url + path, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Content.ReadAsStringAsync().Result;
	}

	// Another player's account (e-mail name@x, password pw); gives its session.
	static string Account(GameServer s, string name)
	{
		Post(s, "register/", "account=" + name + "@x&password=pw&name=" + name);
		// Drops the login reply's first character and returns the field before the first '|' as
		// the session.
		return Post(s, "login/", "account=" + name + "@x&password=pw").Substring(1).Split('|')[0];
	}

	// Signs in through the Login screen, bound for Community.
	static void SignIn(string account, string password)
	{
		// NextScene makes the Login screen go on to Community after signing in.
		RunTimeData.NextScene = "Community";
		RunTimeData.LoadLevel("Login");
		GameHost.Frames(3);
		Type("Login", account);
		Type("Password", password);
		Press("OK");
		Until(() => Application.loadedLevelName == "Community");
		GameHost.Frames(2);
	}

	static void Send(string text)
	{
		GameObject.Find("Input").GetComponent<UILabel>().text = text;
		// Sends the same OnClick message a button click would send.
		GameObject.Find("Add").SendMessage("OnClick");
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SignUpFromTheMenuSignsInAndOpensCommunity(bool legacyMenu)
	{
		using GameServer server = GameServer.Start(0);
		Launch(server, null);
		GameObject entry = GameHost.Object("Entry", new Vector3(50, 50, 0));
		entry.AddComponent<tk2dSprite>();
		// Either the older MainMenuButton, tapped, or the newer loader clicked with Scene
		// "Community" must open Login first.
		if (legacyMenu)
		{
			MainMenuButton button = entry.AddComponent<MainMenuButton>();
			button._type = MainMenuButton.eType.COMMUNITY;
			button._clicable = true;
			GameHost.Tap(entry);
		}
		else
		{
			entry.AddComponent<NMMLoadLogingScene>().Scene = "Community";
			entry.SendMessage("OnClick");
		}
		Until(() => Application.loadedLevelName == "Login");
		GameHost.Frames(2);
		Type("Login", "ann@x");
		Type("Password", "pw");
		// Signup reveals the Name input, which is filled after a frame.
		Press("Signup");
		GameHost.Frames(1);
		Type("Name", "Ann");
		Press("OK");
		Until(() => Application.loadedLevelName == "Community");
		Assert.Equal("Ann", RunTimeData.PublicName);
		Assert.NotNull(RunTimeData.SessionID);
		Assert.False(RunTimeData.InPopup);
		// A request made with the game's session gets an answer starting with "1" from the server.
		Assert.StartsWith("1", Post(server, "numf/?PHPSESSID=" + RunTimeData.SessionID, ""));
	}

	// LoginPopUp.errorTitle: a 39-character message is replaced, one over 50 is split (at 48 for "We do").
	[Theory]
	[InlineData("", "bob@x", "wrong", "E-mail or password invalid")]
	[InlineData("PW", "nobody@x", "", "We do not know this e-mail address, please check\n it.")]
	[InlineData("Signup", "bob@x", "pw", "This e-mail address is already used")]
	public void ServerRefusalsShowInRed(string screen, string account, string password, string title)
	{
		using GameServer server = GameServer.Start(0);
		Account(server, "bob");
		Launch(server, null);
		RunTimeData.NextScene = "Community";
		GameHost.Open("Login", BuildLogin);
		Type("Login", account);
		Type("Password", password);
		// An empty screen signs in directly; otherwise the test switches to recovery or signup
		// first.
		if (screen != "")
			Press(screen);
		GameHost.Frames(1);
		if (screen == "Signup")
			Type("Name", "Bob2");
		Press("OK");
		Until(() => Title.color.Equals(Color.red));
		GameHost.Frames(2);
		Assert.Equal(title, Title.ShownText);
		Assert.True(Title.color.Equals(Color.red));
		// The refusal leaves the game on Login with its inputs in place.
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.True(GameObject.Find("Login") != null);
	}

	[Fact]
	public void RecoverSendsTheAddressAndReturnsToSignIn()
	{
		using GameServer server = GameServer.Start(0);
		Account(server, "bob");
		Launch(server, null);
		GameHost.Open("Login", BuildLogin);
		Press("PW");
		GameHost.Frames(1);
		Assert.Equal("Recover password", Title.ShownText);
		Type("Login", "bob@x");
		Press("OK");
		// After the recovery request, the popup is back at sign in with the password input.
		Until(() => Title.ShownText == "Sign in");
		Assert.True(GameObject.Find("Password") != null);
	}

	[Fact]
	public void FacebookLoginFailsAndALaterSessionLeavesThePopup()
	{
		using GameServer server = GameServer.Start(0);
		Launch(server, null);
		RunTimeData.NextScene = "Community";
		GameHost.Open("Login", BuildLogin);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Console output is captured to read the warning, and restored even if the press throws.
		Console.SetOut(log);
		try { Press("OKFB"); GameHost.Frames(2); }
		finally { Console.SetOut(console); }
		Assert.Contains("Warning: Facebook login failed", log.ToString());
		Assert.Null(RunTimeData.PublicName);
		// S10: the "me" reply a Facebook session would give goes on to the next scene as the other logins do.
		typeof(LoginPopUp).GetMethod("receivedMe", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(GameObject.Find("LoginPopUp").GetComponent<LoginPopUp>(), new object[] { null, new System.Collections.Generic.Dictionary<string, object> { { "name", "Fay" } } });
		Until(() => Application.loadedLevelName == "Community");
		Assert.Equal("Fay", RunTimeData.PublicName);
		Assert.False(RunTimeData.InPopup);
	}

	[Fact]
	public void AddFriendByNamePays150AndSaves()
	{
		using GameServer server = GameServer.Start(0);
		string save = GameHost.NewSaveFolder();
		Account(server, "me");
		Account(server, "bob");
		Launch(server, save);
		SignIn("me@x", "pw");
		Send("bob");
		// Adding a known player pays 150 coins.
		Until(() => RunTimeData.Money == 150);
		Assert.Equal("Done !", Input);
		Assert.Equal("Congratulations!\n You earned 150 coins!", GameObject.Find("GainPopup(Clone)").transform.FindChild("Label").GetComponent<tk2dTextMesh>().ShownText);
		// While the gain popup is shown, the community camera's depth is -5.
		Assert.Equal(-5f, GameObject.Find("Camera").GetComponent<Camera>().depth);
		Send("nobody");
		Until(() => Input == "Unknown player");
		// The 150 coins survive a relaunch on the same save folder.
		GameHost.Launch(save);
		Assert.Equal(150u, RunTimeData.Money);
	}

	[Fact]
	public void TheSixteenthFriendPaysNothing()
	{
		using GameServer server = GameServer.Start(0);
		Account(server, "me");
		Launch(server, null);
		SignIn("me@x", "pw");
		// Fifteen friends are added straight on the server with the game's session; only the
		// sixteenth goes through the screen.
		for (int i = 0; i < 16; i++)
		{
			Account(server, "f" + i);
			if (i < 15)
				Post(server, "addf/?PHPSESSID=" + RunTimeData.SessionID, "u=f" + i);
		}
		Send("f15");
		Until(() => Input == "Done !");
		// The result is not asserted; this only gives a payment time to arrive before checking
		// that none did.
		EngineHost.RunUntil(() => RunTimeData.Money > 0, 200);
		Assert.Equal(0u, RunTimeData.Money);
	}

	[Theory]
	[InlineData(4)]
	[InlineData(5)]
	public void EachFriendLightsAPartAndFiveGiveCard176Once(int friends)
	{
		using GameServer server = GameServer.Start(0);
		string save = GameHost.NewSaveFolder();
		Account(server, "me");
		for (int i = 0; i < friends; i++)
			Post(server, "addf/?PHPSESSID=" + Account(server, "f" + i), "u=me");
		Launch(server, save);
		SignIn("me@x", "pw");
		// Counts the parts whose sprite turned white.
		Func<int> lit = () => GameObject.Find("Parts").transform.Cast<Transform>().Count(t => t.GetComponent<tk2dSprite>().color.Equals(Color.white));
		Until(() => lit() == friends);
		// Four friends give no card 176; five give one, as 5 / 5 = 1.
		Assert.Equal(friends / 5, Nb176);
		// Opening Community again or relaunching must not add the card a second time.
		GameHost.Open("Community", BuildCommunity);
		Until(() => lit() == friends);
		Assert.Equal(friends / 5, Nb176);
		Launch(server, save);
		Assert.Equal(friends / 5, Nb176);
	}

	[Theory]
	[InlineData("#BACK", 500u, 3u, 0)]
	[InlineData("#WHEEL", 0u, 6u, 0)]
	[InlineData("#CARD", 0u, 3u, 1)]
	public void PromoCodeGrantsItsKindAndIsRemembered(string code, uint money, uint tokens, int cards)
	{
		using GameServer server = GameServer.Start(0);
		string save = GameHost.NewSaveFolder();
		Account(server, "me");
		Launch(server, save);
		SignIn("me@x", "pw");
		Send(code);
		Until(() => Input == "Code added !");
		GameHost.Frames(2);
		Launch(server, save);
		Assert.Equal(money, RunTimeData.Money);
		Assert.Equal(tokens, RunTimeData.Token);
		Assert.Equal(cards, Nb176);
		GameHost.Open("Community", BuildCommunity);
		Send(code);
		// The repeat is refused at once, with no wait.
		Assert.Equal("Already added", Input);
	}

	[Fact]
	public void UnknownPromoCodeIsRefused()
	{
		using GameServer server = GameServer.Start(0);
		Account(server, "me");
		Launch(server, null);
		SignIn("me@x", "pw");
		Send("#NOPE");
		Until(() => Input == "Wrong code");
		// A refused code is not remembered.
		Assert.Empty(RunTimeData.Promocode);
	}

	[Fact]
	public void ChangePasswordRefusesAWrongOneThenChangesIt()
	{
		using GameServer server = GameServer.Start(0);
		string save = GameHost.NewSaveFolder();
		Account(server, "me");
		Launch(server, save);
		SignIn("me@x", "pw");
		Press("ChangePW");
		GameHost.Frames(1);
		// While the password popup is open, Root1 is not found.
		Assert.Null(GameObject.Find("Root1"));
		GameObject.Find("Old").GetComponent<UIInput>().text = "bad";
		GameObject.Find("New").GetComponent<UIInput>().text = "pw2";
		Press("OK");
		Until(() => Title.ShownText != null);
		// A wrong old password leaves the popup open, with a title ending in Wrong password.
		Assert.EndsWith("Wrong password", Title.ShownText);
		GameObject.Find("Old").GetComponent<UIInput>().text = "pw";
		Press("OK");
		Until(() => GameObject.Find("PwPopup") == null);
		// After the change, the popup closes and Root1 returns.
		Assert.True(GameObject.Find("Root1") != null);
		Assert.False(RunTimeData.InPopup);
		Launch(server, save);
		// Signing in with the new password works after a relaunch.
		SignIn("me@x", "pw2");
		Assert.Equal("me", RunTimeData.PublicName);
	}
}
