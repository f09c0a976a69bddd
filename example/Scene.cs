// The example scene, built in code: the engine's scene files are not part of the scripts, so this
// builds every manager, screen and effect of the game with the fields an inspector would set,
// blank placeholders for art and UI, and the game's data in its plainest form.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.ThunderAndLightning;
using UnityStandardAssets.CrossPlatformInput;

public static class Scene
{
	/// <summary>
	/// Parent of everything Build makes. It stays inactive until the end of Build, so components
	/// added under it get no Awake or OnEnable while their fields are still being set.
	/// </summary>
	static Transform root;
	/// <summary>
	/// Holder for templates; objects under it stay inactive even after root is turned on.
	/// </summary>
	static Transform prefabs;

	/// <summary>
	/// Component types Fill puts on a new child object. A field must have exactly one of these
	/// types, since Array.IndexOf compares types for equality, so a subclass or base type is not
	/// matched.
	/// </summary>
	static readonly Type[] placeholders = { typeof(Text), typeof(Image), typeof(RawImage), typeof(Button), typeof(Slider), typeof(AudioSource), typeof(Light), typeof(Rigidbody), typeof(ParticleSystem), typeof(MeshRenderer), typeof(Camera) };
	static readonly Type[] assets = { typeof(Sprite), typeof(Material), typeof(AudioClip) };

	/// <summary>
	/// Builds the scene inactive, then turns it on: every Awake and OnEnable runs in hierarchy
	/// order, Account's last, and its Awake boots the rest.
	/// </summary>
	public static void Build ()
	{
		root = new GameObject("Scene").transform;
		root.gameObject.SetActive(false);
		// Prefabs stay under an inactive parent, so they never run; their clones do.
		prefabs = Obj("Prefabs", root).transform;
		prefabs.gameObject.SetActive(false);

		Player player = BuildPlayer();
		// The order is fixed by need: BuildWaveMode reads player.weaponFunctions, its IAPFunctions
		// goes to the Database and the shop, and the later steps take the weapon list, which
		// BuildShop cuts with GetRange(4, 4).
		IAPFunctions iapFunctions = BuildWaveMode(player);
		List<Weapon> weapons = BuildWeapons();
		BuildManagers(player, iapFunctions, weapons);
		BuildCampaign();
		BuildMenus(player, weapons);
		BuildShop(iapFunctions, weapons);
		BuildEffects();

		Add<Account>("Account", root);
		// Turning root on wakes every object that is active in itself, in hierarchy order; the
		// prefabs holder, the level sets and the screens hidden earlier stay asleep until
		// something activates them.
		root.gameObject.SetActive(true);
	}

	static Player BuildPlayer ()
	{
		Player player = Obj("Player", root).AddComponent<Player>();
		// Same position as every level set's PlayerSpawn.
		player.transform.position = new Vector3(0, 0, -50);
		// Player is made with Obj, not Add, so Fill never runs on it and each reference is set by
		// hand; myWeapon is left for SetWeapon.
		player.weaponFunctions = player.gameObject.AddComponent<WeaponFunctions>();
		player.myCustomization = Fill(player.gameObject.AddComponent<PlayerCustomization>());
		player.myCustomization.NightLook.SetActive(false);

		GameObject view = Obj("Camera", player.transform);
		player.mainCam = view.AddComponent<Camera>();
		player.m_touchLook = view.AddComponent<TouchLook>();

		player.weaponModel = Add<WeaponModel>("WeaponModel", view.transform);
		player.weaponModel.Muzzle.gameObject.SetActive(false);
		return player;
	}

	static List<Weapon> BuildWeapons ()
	{
		// Parallel tables read by index i, so each needs as many entries as names; a weapon's
		// index here is its index in Database.Weapons.
		string[] names = { "Scout", "Hunter", "Ranger", "Marksman", "Viper", "Falcon", "Reaper", "Titan" };
		int[] softPrices = { 0, 500, 1500, 0, 4000, 0, 9000, 15000 };
		int[] hardPrices = { 0, 20, 40, 60, 80, 100, 150, 200 };
		int[] levels = { 0, 1, 3, 2, 5, 4, 8, 10 };
		// Marksman and Falcon have a token price instead of a soft price.
		int[] tokenPrices = { 0, 0, 0, 20, 0, 30, 0, 0 };
		int[] tokenIds = { 0, 0, 0, 0, 0, 1, 0, 0 };

		Transform table = Obj("WeaponTable", root).transform;
		List<Weapon> weapons = new List<Weapon>();
		for (int i = 0; i < names.Length; i++)
		{
			Weapon weapon = Obj(names[i], table).AddComponent<Weapon>();
			weapon.Name = names[i];
			weapon.Unlocked = i == 0;
			weapon.SoftPrice = softPrices[i];
			weapon.HardPrice = hardPrices[i];
			weapon.LevelRequirement = levels[i];
			weapon.TokenPrice = tokenPrices[i];
			weapon.TokenID = tokenIds[i];
			// FireRate falls from 1 for Scout to 1 - 7 * 0.05 = 0.65 for Titan, SwaySpeed rises
			// from 1 to 2.4, and RecoilPower from 10 to 17.
			weapon.FireRate = 1f - i * 0.05f;
			weapon.SwaySpeed = 1f + i * 0.2f;
			weapon.RecoilPower = 10 + i;
			Fill(weapon.gameObject.AddComponent<MaterialData>());

			weapon.MenuModel = Add<WeaponItem>(names[i] + " Model", weapon.transform);
			weapon.MenuModel.SelectedPosition.position = new Vector3(0, 1, -2);
			// j = 0 makes the unlocked, free scope and muzzle with no level requirement (zoom 2,
			// recoil reduction 4). j = 1 gives zoom 4 for 300 soft, 10 hard and level 2, and
			// recoil reduction 3 for 200 soft, 8 hard and level 3. Because index 0 is always
			// unlocked, the fallback search in Player.SetWeapon finds 0.
			for (int j = 0; j < 2; j++)
			{
				Scope scope = Add<Scope>(names[i] + " Scope " + (j + 1), weapon.MenuModel.transform);
				scope.Unlocked = j == 0;
				scope.zoomLevel = 2 + 2 * j;
				scope.SoftPrice = 300 * j;
				scope.HardPrice = 10 * j;
				scope.LevelRequirement = 2 * j;
				Fill(scope.gameObject.AddComponent<MeshRenderer>());
				Fill(scope.gameObject.AddComponent<MaterialData>());
				weapon.allmyScopes.Add(scope);

				Muzzle muzzle = Add<Muzzle>(names[i] + " Muzzle " + (j + 1), weapon.MenuModel.transform);
				muzzle.Unlocked = j == 0;
				muzzle.recoilReduction = 4 - j;
				muzzle.SoftPrice = 200 * j;
				muzzle.HardPrice = 8 * j;
				muzzle.LevelRequirement = 3 * j;
				Fill(muzzle.gameObject.AddComponent<MeshRenderer>());
				Fill(muzzle.gameObject.AddComponent<MaterialData>());
				weapon.allmyMuzzles.Add(muzzle);
			}
			weapons.Add(weapon);
		}
		return weapons;
	}

	static void BuildManagers (Player player, IAPFunctions iapFunctions, List<Weapon> weapons)
	{
		Database database = Add<Database>("Database", root);
		database.Weapons = weapons;
		// New lists copied from the first weapon's, so changing one list leaves the other as it
		// was.
		database.Scopes = new List<Scope>(weapons[0].allmyScopes);
		database.Muzzles = new List<Muzzle>(weapons[0].allmyMuzzles);
		database.iapFunctions = iapFunctions;

		UIManager ui = Add<UIManager>("UIManager", root);
		ui.Recticles = new List<GameObject> { Obj("Recticle 1", ui.transform), Obj("Recticle 2", ui.transform) };
		ui.PauseScreen.SetActive(false);
		// Fill does not make fields of type EndScreen, so it is added here and hidden together
		// with its holder.
		ui.EndScreen = Add<EndScreen>("EndScreen", ui.transform);
		ui.EndScreen.EndScreenHolder.SetActive(false);
		ui.EndScreen.gameObject.SetActive(false);

		Add<GameManager>("GameManager", root);
		SpawnManager spawns = Add<SpawnManager>("SpawnManager", root);
		spawns.EnemiesPool = new List<GameObject> { Add<GangMember>("Criminal", prefabs).gameObject, Add<DailyGangmember>("Unit", prefabs).gameObject };

		SoundManager sound = Add<SoundManager>("SoundManager", root);
		// Built after Add has filled lootPickup, death and buySound; built earlier, the array
		// would hold nulls.
		sound.fx = new AudioSource[] { sound.lootPickup, sound.death, sound.buySound };

		EnvironmentManager environment = Add<EnvironmentManager>("EnvironmentManager", root);
		environment.menuSettings = new EnvironmentManager.AmbientSettings { skyColor = new Color(0.5f, 0.6f, 0.8f), equatorColor = new Color(0.6f, 0.6f, 0.6f), groundColor = new Color(0.3f, 0.3f, 0.3f), ambientIntensity = 1f };
		// Darker than the menu: lower colours and an ambient intensity of 0.6 instead of 1.
		environment.gameSettings = new EnvironmentManager.AmbientSettings { skyColor = new Color(0.2f, 0.2f, 0.4f), equatorColor = new Color(0.3f, 0.3f, 0.3f), groundColor = new Color(0.1f, 0.1f, 0.1f), ambientIntensity = 0.6f };

		Add<ObjectiveManager>("ObjectiveManager", root).objectiveEntry = Add<ObjectiveEntry>("ObjectiveEntry", ui.InterfaceScreen.transform);
		Add<FadeManager>("FadeManager", root);
		Add<LoadingScreen>("LoadingScreen", root).Screen.SetActive(false);
		Add<UnibillManager>("UnibillManager", root);
		Add<VideoAdHandler>("VideoAdHandler", root);
	}

	/// <summary>
	/// Two levels; each set's criminals stand in a line in front of its spawn. Level 0's set also
	/// holds the tutorial.
	/// </summary>
	static void BuildCampaign ()
	{
		LevelManager levels = Add<LevelManager>("LevelManager", root);
		// Criminals per level. Par is one more, so level 0 has 2 and Par 3, and level 1 has 3 and
		// Par 4.
		int[] crimes = { 2, 3 };
		for (int i = 0; i < crimes.Length; i++)
		{
			ObjectiveSet set = Add<ObjectiveSet>("Level " + i + " Set", levels.transform);
			set.PlayerSpawn.position = new Vector3(0, 0, -50);
			set.AmountOfEvents = crimes[i];
			set.Par = crimes[i] + 1;
			for (int j = 0; j < crimes[i]; j++)
			{
				// Criminals stand 5 apart, starting 10 in front of the spawn along z: -40, -35
				// and, in level 1, -30.
				Obj("Criminal " + (j + 1), set.transform).AddComponent<GangMember>().transform.position = new Vector3(0, 0, -40 + 5 * j);
			}
			// Hidden before root wakes, so the set's criminals and, for level 0, the tutorial run
			// only once the set is activated.
			set.gameObject.SetActive(false);
			// BaseReward is 100 for level 0 and 200 for level 1; the other rewards are the same
			// for both.
			levels.Campaign.Add(new CampaignLevel { ObjectiveSets = new List<ObjectiveSet> { set }, BaseReward = 100 + 100 * i, BaseXP = 100, ParReward = 50, VideoReward = 50 });
		}

		TutorialManager tutorial = Add<TutorialManager>("Tutorial", levels.Campaign[0].ObjectiveSets[0].transform);
		tutorial.TouchPad = Obj("TouchPad", tutorial.transform).AddComponent<TouchPad>();
		foreach (string step in new string[] { "Move", "Aim", "Zoom", "Hold Breath", "Fire", "Lock On" })
		{
			GameObject window = Obj("Tutorial " + step, tutorial.transform, typeof(RectTransform), typeof(CanvasGroup));
			window.SetActive(false);
			tutorial.TutorialWindows.Add(window);
		}
	}

	static void BuildMenus (Player player, List<Weapon> weapons)
	{
		MenuManager menu = Add<MenuManager>("MenuManager", root);
		menu.PlayerCustomization = player.myCustomization;
		menu.menuBar = Add<MenuBar>("MenuBar", menu.transform);
		menu.LevelUpScreen = Add<LevelUpScreen>("LevelUpScreen", menu.transform);
		// Apart from LevelUpScreen, these are blank objects Fill made for MenuManager; all of them
		// start hidden.
		foreach (GameObject screen in new GameObject[] { menu.LevelSelectionMenu, menu.CustomizeScreen, menu.SettingsMenu, menu.RateScreen, menu.GameCompletedScreen, menu.LevelUpScreen.gameObject })
			screen.SetActive(false);
		// Twenty targets of 100 per level: index 0 holds 100 and index 19 holds 2000.
		for (int level = 1; level <= 20; level++)
			menu.ExperienceTargets.Add(100 * level);

		MenuStage stage = Add<MenuStage>("MenuStage", root);
		stage.StatePoints = new List<Transform> { Obj("Main Point", stage.transform).transform, Obj("Dealer Point", stage.transform).transform };
		stage.StatePoints[1].position = new Vector3(0, 1, -4);
		// One gun per weapon in weapon order, so Guns[i] goes with weapons[i]; the WeaponSlots
		// below keep the same order.
		foreach (Weapon weapon in weapons)
			stage.Guns.Add(Obj(weapon.Name + " Gun", stage.transform));

		menu.customizeMenu = Add<CustomizeMenu>("CustomizeMenu", root);
		foreach (Weapon weapon in weapons)
			menu.customizeMenu.WeaponSlots.Add(Add<WeaponSlot>(weapon.Name + " Slot", menu.CustomizeScreen.transform));
		for (int i = 0; i < 2; i++)
			menu.customizeMenu.CustomizeItems.Add(Add<CustomizeItem>("Item " + (i + 1), menu.customizeMenu.transform));
	}

	static void BuildShop (IAPFunctions iapFunctions, List<Weapon> weapons)
	{
		Transform shop = Obj("Shop", root).transform;
		ConfirmPurchase confirm = Add<ConfirmPurchase>("ConfirmPurchase", shop);
		confirm.Tokens = TokenIcons(confirm.transform);

		WeaponDealer dealer = Add<WeaponDealer>("WeaponDealer", shop);
		dealer.WeaponDealerScreen.SetActive(false);
		dealer.UpgradeScreen.SetActive(false);
		// As a child of WeaponDealerScreen, it is hidden whenever that screen is; false keeps its
		// local layout.
		dealer.UpgradeScreen.transform.SetParent(dealer.WeaponDealerScreen.transform, false);
		dealer.weaponCategories.Add(new WeaponDealer.WeaponCategory { Name = "All", WeaponsInCategory = new List<Weapon>(weapons) });
		// GetRange(4, 4) gives a new list of weapons 4 to 7: Viper, Falcon, Reaper and Titan.
		dealer.weaponCategories.Add(new WeaponDealer.WeaponCategory { Name = "Heavy", WeaponsInCategory = weapons.GetRange(4, 4) });

		// Made with Obj, not Add, so the fields below are set first and the Fill at the end only
		// makes what is still empty.
		WeaponStats stats = dealer.weaponStats = Obj("WeaponStats", dealer.UpgradeScreen.transform).AddComponent<WeaponStats>();
		stats.swayFill = Bars("SwayFill", stats.transform);
		stats.ZoomFill = Bars("ZoomFill", stats.transform);
		stats.ZoomFill.flipValue = true;
		stats.FireRateFill = Bars("FireRateFill", stats.transform);
		stats.RecoilFill = Bars("RecoilFill", stats.transform);
		stats.weaponBtn = Add<BuyButton>("WeaponButton", stats.transform);
		stats.scopeBtn = Add<BuyButton>("ScopeButton", stats.transform);
		stats.muzzleBtn = Add<BuyButton>("MuzzleButton", stats.transform);
		foreach (BuyButton button in new BuyButton[] { stats.weaponBtn, stats.scopeBtn, stats.muzzleBtn })
			button.TokenIcons = TokenIcons(button.transform);
		// Fill leaves arrays alone, so these one-element Text arrays are made by hand.
		stats.scopeName = new Text[] { Obj("ScopeName", stats.transform).AddComponent<Text>() };
		stats.muzzleName = new Text[] { Obj("MuzzleName", stats.transform).AddComponent<Text>() };
		Fill(stats);

		// The buy buttons are the pack's only children, as MakeChildrenInteractable expects.
		BuyIAP buyIAP = Obj("BuyIAP", shop).AddComponent<BuyIAP>();
		buyIAP.iapFunctions = iapFunctions;
		buyIAP.SoftButton = Obj("SoftButton", buyIAP.transform, typeof(Button));
		Obj("HardButton", buyIAP.transform, typeof(Button));
		// BuyIAP's other blanks go under the shop, not under BuyIAP, so the two buttons stay its
		// only children.
		Fill(buyIAP, shop);
		// This pack leaves IAPIndex at IAPData's default. The gotcha pack's 1 matches "Gotcha" at
		// index 1 of IAPTitle, and the offer below sells nukes as index 0.
		IAPData nukes = Obj("NukePack", shop).AddComponent<IAPData>();
		nukes.Name = "Nuke x3";
		nukes.Description = "Clears every unit on the map.";
		nukes.buyQuantity = 3;
		nukes.softPrice = 300;
		nukes.hardPrice = 5;
		IAPData gotchas = Obj("GotchaPack", shop).AddComponent<IAPData>();
		gotchas.Name = "Gotcha x1";
		gotchas.Description = "Go on after the escape limit.";
		gotchas.IAPIndex = 1;
		gotchas.buyQuantity = 1;
		gotchas.softPrice = -1;
		gotchas.hardPrice = 10;

		string[] packIds = { "gold_small", "gold_large" };
		for (int i = 0; i < packIds.Length; i++)
		{
			UnibillPack pack = Add<UnibillPack>(packIds[i], shop);
			pack.ID = packIds[i];
			// gold_small costs 0.99 and gives 50; gold_large costs 4.99 and gives 300.
			pack.Price = 0.99f + 4 * i;
			pack.Reward = 50 + 250 * i;
		}

		SpecialOfferManager offers = Obj("SpecialOfferManager", shop).AddComponent<SpecialOfferManager>();
		offers.ComboOfferPrefab = OfferPrefab("ComboOffer");
		offers.PopUpOfferPrefab = OfferPrefab("PopUpOffer");
		offers.ProductPrefab = Add<ProductData>("Product", prefabs).gameObject;
		Fill(offers);
		// A 24-hour offer of two products: Ranger (weapons[2]) unlocked at 150 instead of 200, and
		// three nukes at 50 instead of 100.
		offers.CollectedOffers.Add(new OfferContent
		{
			Name = "Starter Combo",
			headerLeft = "STARTER",
			headerRight = "COMBO",
			offerExpires = true,
			timeLengthHours = 24,
			CollectedProducts = new List<ProductContent>
			{
				new ProductContent { productName = weapons[2].Name, myAction = ProductActionType.UnlockWeapon, myWeapon = weapons[2], starAmount = 2, powerAmount = 55, oldPrice = 200, newPrice = 150, productPic = new Sprite() },
				new ProductContent { productName = "Nuke x3", myAction = ProductActionType.AddIAP, IAPIndex = 0, IAPAmount = 3, oldPrice = 100, newPrice = 50, productPic = new Sprite() }
			}
		});
	}

	/// <summary>
	/// Wave mode: a node network with two spawns, a fork and two path ends; a daily and an endless
	/// WaveSettings; the power-ups with their panels.
	/// </summary>
	static IAPFunctions BuildWaveMode (Player player)
	{
		WaveManager waves = Add<WaveManager>("WaveManager", root);
		waves.MessageParent = Obj("MessageCenter", waves.transform, typeof(RectTransform)).AddComponent<MessageCenter>();
		waves.MessageParent.messageGO = Obj("Message", prefabs, typeof(RectTransform), typeof(Text));
		waves.MessageParent.MessageColor = Color.white;

		// Build hands this IAPFunctions to the Database and to BuyIAP, so all three share one
		// object.
		IAPFunctions iap = waves.iapfunctions = Obj("IAPFunctions", waves.transform).AddComponent<IAPFunctions>();
		iap.weaponFunctions = player.weaponFunctions;
		iap.gotchaPanel = Add<LevelUpScreen>("GotchaPanel", iap.transform).gameObject;
		iap.gotchaPanel.SetActive(false);
		// Five parallel arrays indexed by power-up in this order, each needing five entries. Nuke
		// has 2 uses and 1 per game; Score Multiplier has 2 and 2.
		iap.IAPTitle = new string[] { "Nuke", "Gotcha", "Explosive Rounds", "Headstart", "Score Multiplier" };
		iap.IAPuses = new int[] { 2, 1, 1, 1, 2 };
		iap.IAPusesPerGame = new int[] { 1, 1, 1, 1, 2 };
		iap.IAPusesLabel = new Text[5];
		iap.IAPButtons = new Button[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject button = Obj(iap.IAPTitle[i] + " Button", iap.transform, typeof(RectTransform), typeof(Button));
			iap.IAPButtons[i] = button.GetComponent<Button>();
			iap.IAPusesLabel[i] = Obj("Label", button.transform).AddComponent<Text>();
		}
		Fill(iap);

		NodeNetwork network = Obj("NodeNetwork", root).AddComponent<NodeNetwork>();
		// Spawns sit at x = -3 and 3 on z = 0, the fork at (0, 5), and the ends at (-3, 10) and
		// (3, 10). Links run one way, from spawn to fork to end.
		Node spawnA = NewNode("Spawn A", network, -3, 0);
		Node spawnB = NewNode("Spawn B", network, 3, 0);
		Node fork = NewNode("Fork", network, 0, 5);
		spawnA.NodeConnections.Add(fork);
		spawnB.NodeConnections.Add(fork);
		fork.NodeConnections.Add(NewNode("End A", network, -3, 10));
		fork.NodeConnections.Add(NewNode("End B", network, 3, 10));
		network.NPCSpawns = new List<Node> { spawnA, spawnB };

		WaveSettings daily = NewWaveSettings("DailyWaves", waves, network, fork);
		daily.spawnStyle = WaveSettings.WavesStyle.Daily;
		for (int day = 0; day < 5; day++)
		{
			// Five days of six waves each. Only day 2 has teamUp, and dollahs rise by 5 a day,
			// from 10 to 30.
			daily.everyDay.Add(new DailyVersion { dayNumber = day + 1, totalWaves = 6, maxEscapees = 3, spawnRest = 0.5f, teamUp = day == 1, totalBurst = 2, unitsPerWave = 4, spawnLike = WaveSettings.ChangeSpawn.perBurst, dollahs = 10 + 5 * day });
		}

		WaveSettings endless = NewWaveSettings("EndlessWaves", waves, network, fork);
		endless.spawnStyle = WaveSettings.WavesStyle.Infinit;
		endless.compareMaxEscapes = 3;
		// Six waves, so that a head start (to wave 5) still leaves one to play.
		for (int wave = 0; wave < 6; wave++)
		{
			// Integer division gives 2, 2, 3, 3, 4 and 4 units; the dollah value runs from 10 to
			// 60.
			endless.unlimitedWaves.Add(new OneWave { amountOfUnits = 2 + wave / 2, amountOfSpeed = DailyVersion.unitSpeed.normal, amountOfBurst = 3, amountOfDollahValue = 10 * (wave + 1), timeTillNextWave = 2, timeTillNextBurst = 1 });
		}
		return iap;
	}

	/// <summary>
	/// Both settings share the WaveManager, the network and the fork. The curve runs from -1 at
	/// time 0 to 1 at time 1.
	/// </summary>
	static WaveSettings NewWaveSettings (string name, WaveManager waves, NodeNetwork network, Node fork)
	{
		WaveSettings settings = Obj(name, waves.transform).AddComponent<WaveSettings>();
		settings.waveManager = waves;
		settings.nodeNetwork = network;
		settings.bifurcationNode.Add(fork);
		settings.curve = new AnimationCurve(new Keyframe(0, -1), new Keyframe(1, 1));
		return settings;
	}

	static Node NewNode (string name, NodeNetwork network, float x, float z)
	{
		Node node = Obj(name, network.transform).AddComponent<Node>();
		node.transform.position = new Vector3(x, 0, z);
		node.pathWidth = 2;
		return node;
	}

	static void BuildEffects ()
	{
		Transform effects = Obj("Effects", root).transform;
		Lightning lightning = Add<Lightning>("Lightning", effects);
		lightning.Interval = 3;
		lightning.Duration = 0.5f;
		lightning.startIntensity = 1;
		lightning.endIntensity = 8;
		// A flash every 3 seconds lasting 0.5, with intensity from 1 to 8. The curve peaks at 1
		// halfway through and returns to 0.
		lightning.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));

		// Made with Obj and never Filled, so it has only the Light, the AudioSource and the fields
		// set below.
		LightningTweened storm = Obj("LightningTweened", effects, typeof(Light), typeof(AudioSource)).AddComponent<LightningTweened>();
		storm.SoundClips = new AudioClip[] { new AudioClip { name = "Thunder 1" }, new AudioClip { name = "Thunder 2" } };
		storm.LightningVisual = new LightningBoltPrefabScriptBase[] { Obj("Bolt 1", storm.transform).AddComponent<LightningBoltPrefabScriptBase>(), Obj("Bolt 2", storm.transform).AddComponent<LightningBoltPrefabScriptBase>() };

		Sea sea = Obj("Sea", effects).AddComponent<Sea>();
		sea.ease = AnimationCurve.Linear(0, 0, 1, 1);
		Obj("Plateau", effects).AddComponent<Plateau>().axis = Plateau.Axis.Y;
		Add<CharacterCamera>("CharacterCamera", effects).transform.localPosition = new Vector3(0, 1.5f, 0);

		Basics basics = Add<Basics>("Basics", effects);
		basics.cubeB.position = new Vector3(3, 0, 0);
		Add<Sequences>("Sequences", effects);
	}

	static UpgradeSlider Bars (string name, Transform parent)
	{
		UpgradeSlider bars = Add<UpgradeSlider>(name, parent);
		// The three sliders were made by Fill inside Add; each gets a maximum of 10.
		foreach (Slider slider in new Slider[] { bars.slideOver, bars.slideCurActual, bars.slideLessShown })
			slider.maxValue = 10;
		return bars;
	}

	// Icons in token order: Yakuza, Compton, Redneck, Cartel.
	static List<GameObject> TokenIcons (Transform parent)
	{
		List<GameObject> icons = new List<GameObject>();
		foreach (string gang in new string[] { "Yakuza", "Compton", "Redneck", "Cartel" })
			icons.Add(Obj(gang + " Token", parent));
		return icons;
	}

	static GameObject OfferPrefab (string name)
	{
		OfferData offer = Obj(name, prefabs, typeof(RectTransform)).AddComponent<OfferData>();
		// Only public Transform fields get a child with a RectTransform and a Text. This prefab
		// never goes through Fill, so its other fields stay as OfferData leaves them.
		foreach (FieldInfo field in typeof(OfferData).GetFields())
		{
			if (field.FieldType == typeof(Transform))
				field.SetValue(offer, Obj(field.Name, offer.transform, typeof(RectTransform), typeof(Text)).transform);
		}
		return offer.gameObject;
	}

	static GameObject Obj (string name, Transform parent, params Type[] components)
	{
		GameObject obj = new GameObject(name, components);
		// With false, the child keeps an identity local transform, so it sits at the parent's
		// position.
		obj.transform.SetParent(parent, false);
		return obj;
	}

	static T Add<T> (string name, Transform parent) where T : Component
	{
		// The component gets its own child object. Under an inactive parent, AddComponent does not
		// call Awake, so Fill can set the fields first.
		return Fill(Obj(name, parent).AddComponent<T>());
	}

	/// <summary>
	/// Gives each unset public field of a placeholder kind (a screen, a transform, UI, sound, art)
	/// a blank object named after the field, under the component or the given parent.
	/// </summary>
	static T Fill<T> (T component, Transform under = null) where T : Component
	{
		under = under ?? component.transform;
		// GetType() reads the runtime type, so inherited public fields are filled too.
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			// A field that already holds a live Unity object is kept, so values set before Fill
			// stay and a second Fill changes nothing. A destroyed object counts as null here.
			// Ints, lists and other non-Unity values fall through and match no branch below.
			if (field.GetValue(component) as UnityEngine.Object != null)
				continue;

			if (type == typeof(GameObject))
				field.SetValue(component, Obj(field.Name, under, typeof(RectTransform), typeof(CanvasGroup)));
			else if (type == typeof(Transform) || type == typeof(RectTransform))
				field.SetValue(component, Obj(field.Name, under, typeof(RectTransform)).transform);
			else if (Array.IndexOf(placeholders, type) >= 0)
				field.SetValue(component, Obj(field.Name, under, typeof(RectTransform)).AddComponent(type));
			else if (Array.IndexOf(assets, type) >= 0)
				field.SetValue(component, Activator.CreateInstance(type));
		}
		return component;
	}
}
