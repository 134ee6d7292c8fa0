/*
 * Builds in code, through the Host registry, the objects a first scene needs. Register gives Host
 * a LoadingAdHack prefab and a Menu3.0 scene builder. Menu wires an upper bar to a bank controller
 * that uses the one bank-item prefab. Build makes the loader and its hidden privacy popup inside
 * Host.Build, then returns the loader. Child and Text are the helpers for parented objects and
 * text labels.
 */
using System.Linq;
using UnityEngine;
using MIVEFEN.Ads;

/// <summary>
/// The host's part for the first scene: the objects that Unity's scene files and prefabs would
/// hold for the loader's run (the loader and its privacy notice, the Menu3.0 bank list and upper
/// bar, the LoadingAdHack overlay).
/// </summary>
public static class FirstScene
{
	/// <summary>
	/// Setting transform.parent keeps the new object's world position, and with active false the
	/// object is built but stays inactive.
	/// </summary>
	public static GameObject Child(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	public static TextMesh Text(string name, Transform parent, string text = "")
	{
		TextMesh mesh = Child(name, parent).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	public static void Register()
	{
		Host.RegisterPrefab("LoadingAdHack", Host.Prefab(() => new GameObject("LoadingAdHack").AddComponent<LoadingAdHack>().gameObject));
		// The bank-item prefab is built once here and captured by the Menu3.0 builder, so every
		// load of that scene reuses this one prefab object.
		GameObject bankItem = Host.Prefab(BankItemPrefab);
		Host.RegisterScene("Menu3.0", () => Menu(bankItem));
	}

	public static GameObject BankItemPrefab()
	{
		BankItem item = new GameObject("BankItem").AddComponent<BankItem>();
		item.MoneyPlaceHolder = Child("Money", item.transform).AddComponent<SpriteRenderer>();
		item.FakeCurrency = Text("FakeCurrency", item.transform);
		item.RealCurrency = Text("RealCurrency", item.transform);
		item.Cost = Text("Cost", item.transform);
		item.BigSale = Child("BigSale", item.transform, false);
		item.MostPopular = Child("MostPopular", item.transform, false);
		item.BgColored = Child("BgColored", item.transform, false);
		return item.gameObject;
	}

	public static void Menu(GameObject bankItemPrefab)
	{
		UpperBarcontroller bar = new GameObject("UpperBar").AddComponent<UpperBarcontroller>();
		bar.Gold = Text("Gold", bar.transform);
		bar.Silver = Text("Silver", bar.transform);
		BankItemsController bank = new GameObject("Bank").AddComponent<BankItemsController>();
		bank.BankItemPrefab = bankItemPrefab;
		bank.upperBarcontroller = bar;
		bank.bankSprites = Enumerable.Range(0, 10).Select(i => new Sprite()).ToArray();
		bank.ClickSound = bank.gameObject.AddComponent<AudioSource>();
	}

	public static Loader Build()
	{
		Loader loader = null;
		// loader is set only inside the callback, so Build returns null unless Host.Build runs it
		// before returning.
		Host.Build(() =>
		{
			PrivacyPolicy popup = new GameObject("PrivacyPolicy").AddComponent<PrivacyPolicy>();
			Text("Notice", popup.transform, "PRIVACY NOTICE: we keep your progress on this device. Back closes this notice.");
			// The popup is deactivated after its notice is added, so the whole popup subtree
			// starts hidden.
			popup.gameObject.SetActive(false);
			loader = new GameObject("Loader").AddComponent<Loader>();
			loader.Loading = Text("Loading", loader.transform);
			loader.Button = Child("Button", loader.transform);
			loader.privacyPolicyPopup = popup;
		});
		return loader;
	}
}
