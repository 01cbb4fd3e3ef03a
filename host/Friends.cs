// Friends: the "Friends" scene (the Facebook friends who play, with division and status; invite and
// challenge), Home's friends button, the friend's row, the challenge received and the match shared.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Built on the first Friends load and reused on later ones, so the row is built only once.
		/// </summary>
		static GameObject friendRow;

		static void Friends()
		{
			// An inactive root "Canvas" with a nested overlay canvas, woken only after the whole
			// scene is wired.
			GameObject canvas = Canvas(null, "Canvas");
			Canvas(canvas);
			GameObject root = Obj("Friends", canvas);
			root.AddComponent<Canvas>();
			FriendManager friends = root.AddComponent<FriendManager>();
			// The friend manager keeps the Amigo component of the shared row template.
			friends.prefabAmigos = (friendRow ?? (friendRow = Engine.BuildAsset(FriendRow))).GetComponent<Amigo>();
			Label("Title", root, "Friends online:");
			friends.numeroAmigos = Label("OnlineCount", root, "0");
			friends.friendsImage = Obj("FriendsIcon", root).AddComponent<Image>();
			friends.panelAmigos = Obj("FriendsPanel", root);
			// The friends panel starts 1600 units above its parent's origin.
			friends.panelAmigos.transform.localPosition = new Vector3(0, 1600, 0);
			friends.scrollView = friends.panelAmigos.AddComponent<ScrollRect>();
			friends.contentPanel = Obj("List", friends.panelAmigos);
			friends.padreBarra = Obj("CoinBarParent", root);
			friends.barraCoinsPrefab = Prefabs.CoinBar;
			Btn("InviteButton", root, friends, "InviteFriends");
			Btn("BackButton", root, friends, "VuelveAHome");
			Wake(canvas);
		}

		/// <summary>A friend who plays: name, division, status, and the challenge button that slides to
		/// show cancel while the challenge waits.</summary>
		static GameObject FriendRow()
		{
			// Built through Engine.BuildAsset as a template. It starts 800 units up and carries a
			// CanvasGroup.
			var g = new GameObject("Amigo");
			g.transform.localPosition = new Vector3(0, 800, 0);
			g.AddComponent<CanvasGroup>();
			Amigo row = g.AddComponent<Amigo>();
			row.nombre = Label("Name", g, "");
			row.divisionText = Label("Division", g, "");
			row.Status = Label("Status", g, "");
			row.Amigo_Offline = Obj("OfflineShade", g).AddComponent<Image>();
			// Two markers give the positions the buttons slide between: x 700 while a challenge
			// waits, and x 900 at rest.
			row.referencia = Obj("ChallengedPosition", g);
			row.referencia.transform.localPosition = new Vector3(700, 0, 0);
			row.referenciaPaTras = Obj("RestPosition", g);
			row.referenciaPaTras.transform.localPosition = new Vector3(900, 0, 0);
			row.objetosADesplazar = Obj("Buttons", g);
			// The buttons start at the rest position, x 900.
			row.objetosADesplazar.transform.localPosition = new Vector3(900, 0, 0);
			row.retar = Btn("ChallengeButton", row.objetosADesplazar, row, "RetarAmigo");
			// The cancel button starts inactive. Only the challenge button shows at first.
			row.cancelar = Btn("CancelButton", row.objetosADesplazar, row, "CancelarReto", null, false).gameObject;
			Engine.FillBlanks(row);
			return g;
		}

		/// <summary>Home's friends button (its clip ends in GoFriends), with the friends online, or the
		/// Facebook login without Facebook.</summary>
		static void FriendsButton(global::Home home)
		{
			// The button calls Home's LoadFriends. HomeTexts later gives this same object its
			// translated label.
			home.grupoAnimacionAmigos = Btn("FriendsButton", home.homeSection, home, "LoadFriends").gameObject;
			home.amigosImage = Obj("FriendsOnline", home.grupoAnimacionAmigos).AddComponent<Image>();
			home.totalAmigos = Label("OnlineCount", home.amigosImage.gameObject, "");
			// The Facebook login button sits inside the friends button and calls Home's
			// FacebookLogin.
			home.sinFacebook = Btn("NoFacebookButton", home.grupoAnimacionAmigos, home, "FacebookLogin").gameObject;
			Label("Text", home.sinFacebook, "Connect with Facebook");
			GameObject animation = Obj("FriendsAnimation", home.homeSection);
			animation.AddComponent<global::AnimationEvent>();
			// Clip adds an Animator to the animation object and sends "GoFriends" 0.5 s into the
			// "Animacion_Amigos" state.
			home.animacionAmigos = Clip(animation, "Animacion_Amigos", 0.5f, "GoFriends");
			// The picture goes under home.accButton, which must already exist when this runs.
			home.facebookFace = Obj("FacebookPicture", home.accButton).AddComponent<Image>();
		}

		static void FriendsPrefabs()
		{
			// A prefab for a received challenge. Accept and decline call AceptarReto and
			// RechazarReto on its UIOverlayHasSidoRetado.
			Prefab("UI/Prefabs/OverlayHasSidoRetado", () =>
			{
				var g = new GameObject("OverlayHasSidoRetado");
				UIOverlayHasSidoRetado challenge = g.AddComponent<UIOverlayHasSidoRetado>();
				Label("Title", g, "You have been challenged by");
				challenge.nombreUsuario = Label("Name", g, "");
				challenge.divisionText = Label("Division", g, "");
				Btn("AcceptButton", g, challenge, "AceptarReto");
				Btn("DeclineButton", g, challenge, "RechazarReto");
				Engine.FillBlanks(challenge);
				return g;
			});
			Prefab("UI/Prefabs/OverlayFaceGame", () =>
			{
				var g = new GameObject("OverlayFaceGame");
				ViralGame share = g.AddComponent<ViralGame>();
				Label("ShareText", g, "Sharing your match...");
				share.normalLeague = Obj("Division", g);
				share.divisionText = Label("DivisionNumber", share.normalLeague, "");
				// Five stars, Star1 to Star5, in list order.
				share.estrellas = Enumerable.Range(1, 5).Select(i => Obj("Star" + i, share.normalLeague).AddComponent<Image>()).ToList();
				// The legend block starts inactive, while the normal division block stays active.
				share.legendLeague = Obj("Legend", g, false);
				share.legendText = Label("LegendRank", share.legendLeague, "");
				Engine.FillBlanks(share);
				return g;
			});
		}
	}
}
