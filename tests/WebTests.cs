using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The web jobs: the page answers with its callback messages; photos and the wall post go to a
/// loopback server, the wall post through the HTTP proxy setting.
/// </summary>
public class WebTests {

	public WebTests() {
		Host.Reset();
	}

	[Fact]
	public void KongregateCallbackFillsThePlayer() {
		kongapi api = null;
		Host.Register(0, "Web Menu", () => api = new GameObject("KongregateAPI").AddComponent<kongapi>());
		Host.Load(0);
		Host.Step();
		Assert.Contains("kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded')", Application.externalCalls[0]);
		// Off the portal no callback comes: the player stays a guest.
		Assert.False(api.isKongregate);
		Assert.Equal("Guest", PlayerPrefs.GetString("Player Name"));

		api.gameObject.SendMessage("OnKongregateAPILoaded", "42|ann|tok9");
		Assert.True(api.isKongregate);
		Assert.Equal(42, api.userId);
		Assert.Equal("tok9", api.gameAuthToken);
		// The API object is kept over a load; the scene's new one saves the name it got.
		kongapi kept = api;
		Host.Load(0);
		Assert.True(kept);
		Assert.Equal("ann", PlayerPrefs.GetString("Player Name"));
	}

	[Fact]
	public void ProfileNameAndPhotoShowAndTheButtonPostsToTheWall() {
		WebCommunication web = null;
		Host.Build(() => {
			web = new GameObject("Facebook").AddComponent<WebCommunication>();
			web.m_guiText = new GameObject("Name").AddComponent<GUIText>();
			web.m_guiTexture = new GameObject("Photo").AddComponent<GUITexture>();
		});
		using (LoopbackServer server = new LoopbackServer(new Dictionary<string, byte[]> { { "/photo.png", Png(3, 2) } }, 5)) {
			Host.Step();
			Assert.Equal(new[] { "RequestFacebookProfile" }, Application.externalCalls);
			web.gameObject.SendMessage("SetFacebookProfileName", "Ann Rider");
			Assert.Equal("Ann Rider", web.m_guiText.text);

			// A failed download leaves the photo as it was.
			string site = "http://127.0.0.1:" + server.port;
			web.gameObject.SendMessage("SetFacebookProfilePhoto", site + "/missing.png");
			Host.RunUntil(() => false, 3);
			Assert.Null(web.m_guiTexture.texture);
			web.gameObject.SendMessage("SetFacebookProfilePhoto", site + "/photo.png");
			Assert.True(Host.RunUntil(() => web.m_guiTexture.texture != null, 10));
			Assert.Equal(new Rect(0, 0, 3, 2), web.m_guiTexture.pixelInset);

			Host.ClickAt(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f + 12));
			Assert.True(Host.RunUntil(() => server.Requests.Length == 3, 10));
			Assert.Equal("POST http://www.wallpost.example/unityfacebook/publishtowall.php description=Come+play&msg=PLACE+MESSAGE+HERE", server.Requests[2]);
		}
	}

	/// <summary>
	/// A PNG file's start, as far as the stand-in reads it: the signature, then the header chunk's
	/// length, type, width and height.
	/// </summary>
	static byte[] Png(int width, int height) {
		byte[] start = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' };
		return start.Concat(BigEndian(width)).Concat(BigEndian(height)).ToArray();
	}

	static byte[] BigEndian(int value) {
		return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
	}
}
