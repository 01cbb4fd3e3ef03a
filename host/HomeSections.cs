// Home's sections, each as its scripts read it: the pack shop with the card viewer.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>A renderer with the named materials TokenTextureController paints a token with.</summary>
		public static void TokenMaterials(GameObject g)
		{
			g.AddComponent<MeshRenderer>().materials = new[] { "Rareza", "Lado Azul", "FondoCara", "Cara", "N_Superior", "N_inferior", "N_Izquierda", "N_Derecha" }
				.Select(n => new Material { name = n }).ToArray();
			g.AddComponent<OrbAnimator>();
		}

		/// <summary>
		/// The pack shop: buying with coins or money, the doors that open a pending pack (their clip's
		/// events reach AnimationEvent1), and VisionFichas, which shows the drawn cards one by one
		/// (swipe with a drag between SwipeRight and SwipeLeft).
		/// </summary>
		static void Shop(global::Home home, GameObject section)
		{
			global::Packs packs = section.AddComponent<global::Packs>();
			packs.padreBarra = Obj("CoinBarParent", section);
			packs.barraCoinsPrefab = Prefabs.CoinBar;
			packs.backButton = Btn("BackButton", section, home, "LoadHome");
			packs.basicPacksPage = Obj("BasicPacks", section);
			packs.premiumPacksPage = Obj("PremiumPacks", section, false);
			packs.flechaNext = Btn("PremiumPacksButton", section, packs, "ToPremiumPacks");
			packs.flechaPrev = Btn("BasicPacksButton", section, packs, "ToBasicPacks", null, false);
			packs.textPacks = new List<Text>();
			packs.textPacksPremium = new List<Text>();
			foreach (int count in new[] { 1, 3, 5 })
			{
				packs.textPacks.Add(Label("Price", Btn("Button" + count, packs.basicPacksPage, packs, "BuyProduct", count).gameObject, ""));
				packs.textPacksPremium.Add(Label("Price", Btn("Button" + count, packs.premiumPacksPage, packs, "BuyProduct", count).gameObject, ""));
			}
			foreach (GameObject page in new[] { packs.basicPacksPage, packs.premiumPacksPage })
			{
				GameObject buy = Btn("BuyWithCoinsButton", page, packs, "BuyPackWithCoins").gameObject;
				Label("CoinPrice", buy, "").gameObject.AddComponent<PricePack>().isPremium = page == packs.premiumPacksPage;
			}
			packs.pendingPacks = Label("PendingPacks", packs.basicPacksPage, "");
			packs.pendingPacksPremium = Label("PendingPremiumPacks", packs.premiumPacksPage, "");
			packs.botonSobresDisponibles = Btn("OpenPackButton", section, packs, "OpenPack", null, false);
			packs.locked = Obj("Locked", packs.basicPacksPage);
			packs.unlocked = Obj("Unlocked", packs.basicPacksPage, false);
			packs.LeftDoor = Obj("LeftDoor", section).AddComponent<DoorAnimationController>();
			packs.rightDoor = Obj("RightDoor", section).AddComponent<DoorAnimationController>();
			packs.LeftDoor.gameObject.AddComponent<Animator>();
			packs.rightDoor.gameObject.AddComponent<Animator>();

			GameObject viewerObject = Obj("CardViewer", section);
			VisionFichas viewer = viewerObject.AddComponent<VisionFichas>();
			viewer._salida_fichas = Obj("PackExit", viewerObject, false);
			viewer._escenaFichas = Obj("DrawnCards", viewerObject, false);
			viewer._Nombre = Label("CardName", viewer._escenaFichas, "");
			viewer._NombreEquipo = Label("CardTeam", viewer._escenaFichas, "");
			Btn("CloseCardsButton", viewer._escenaFichas, packs, "CerrarPuertas");
			Btn("ShareCardsButton", viewer._escenaFichas, viewer, "CompartirFacebook");
			Obj("SwipeLeft", viewer._escenaFichas).transform.localPosition = new Vector3(100, 1000, 0);
			Obj("SwipeRight", viewer._escenaFichas).transform.localPosition = new Vector3(900, 1000, 0);
			viewer.tokensParent = Obj("Tokens", viewerObject, false).AddComponent<Animator>();
			viewer._Fichas_ocultas = new List<TokenTextureController>();
			for (int i = 1; i <= 5; i++)
			{
				GameObject token = Obj("Token" + i, viewer.tokensParent.gameObject);
				TokenMaterials(token);
				token.AddComponent<Animator>();
				viewer._Fichas_ocultas.Add(token.AddComponent<TokenTextureController>());
			}
			Engine.FillBlanks(viewer);

			// The doors' clips (one animator for the normal and the premium doors): opening lets the
			// cards out and shows them over a dark background; closing gives the buttons back.
			AnimationEvent1 events = section.AddComponent<AnimationEvent1>();
			events._vision = viewer;
			Engine.FillBlanks(events);
			foreach (string opening in new[] { "DoorOpen", "OpenPack" })
			{
				Clip(section, opening, 0.5f, "Activar_explosion");
				Clip(section, opening, 1f, "acabarAnimación");
				Clip(section, opening, 1.5f, "OscurecerFondo");
			}
			foreach (string closing in new[] { "DoorClose", "OpenDone" })
				Clip(section, closing, 1f, "ActivarBotones");
			packs.animatorDoor = packs.puertasPremium = section.GetComponent<Animator>();
			Engine.FillBlanks(packs);
		}
	}
}
