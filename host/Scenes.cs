// The three scenes, built in code with the objects, names and values the scripts look up.
// Scene data (costs, dice, tasks, rewards, names, packs, skins) is in its plainest working form.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
	static bool registered;

	/// <summary>Build order: 0 Splash, 1 Menu, 2 playScene2.</summary>
	public static void Register()
	{
		if (registered) return;
		registered = true;
		SceneManager.Register("Splash", Splash);
		SceneManager.Register("Menu", Menu);
		SceneManager.Register("playScene2", Match);
	}

	static readonly Color Gold = new Color(1, 0.84f, 0);

	static TasksPanel.Variables TaskVariables() => new TasksPanel.Variables
	{
		BackUsual = new Color(0.8f, 0.8f, 0.8f), BackHard = new Color(0.4f, 0.6f, 1), BackEpic = new Color(0.7f, 0.4f, 1),
		TitleUsual = Color.white, TitleHard = Color.white, TitleEpic = Gold,
		DescUsual = Color.white, DescHard = Color.white, DescEpic = Color.white,
		MaxNormalTasks = 3, MaxHardTasks = 2, MaxEpicTasks = 1,
		NewNormalTimer = 30, NewHardTimer = 60, NewEpicTimer = 120,
		ExpiredNormalTimer = 24, ExpiredHardTimer = 48, ExpiredEpicTimer = 72,
	};

	static Skin[] skins;

	/// <summary>The managers every scene starts with, SaveManager first.</summary>
	static GameObject Shared()
	{
		Add<SaveManager>(Go("SaveManager"));
		GameObject loader = Go("TextSheetLoader");
		var fonts = new List<FontsToLocs.LocFonts>();
		foreach (string lang in new[] { "EN", "RU", "JP" })
			fonts.Add(new FontsToLocs.LocFonts
			{
				_langId = lang,
				_fonts = Enum.GetValues<FontLang>().Select(t => new FontsToLocs.LocFont { _type = t, _thisFont = new Font { name = lang + " " + t } }).ToArray()
			});
		Add<FontsToLocs>(loader, "Fonts", fonts);
		Add<TextSheetLoader>(loader);
		GameObject sound = Go("SoundController");
		SoundController controller = Add<SoundController>(sound, "soundSource", sound.AddComponent<AudioSource>(), "musicSource", sound.AddComponent<AudioSource>());
		foreach (FieldInfo f in typeof(SoundController).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(controller, new AudioClip { name = f.Name });
		Add<varsGlob>(Go("varsGlob"), "VIPColor", Gold, "UsualHeroColor", new Color(0.2f, 0.2f, 0.2f), "UsualHeroNameColor", Color.white, "_TasksInnerVars", TaskVariables());
		Add<UseNotification>(Go("UseNotification"));
		Add<AnalyticManager>(Go("AnalyticManager"));
		Add<Purchaser>(Go("Purchaser"));
		var sprites = new[] { "farmer", "cowboy", "knight" }.Select(n => new Sprite { name = n }).ToArray();
		skins = new[]
		{
			new Skin { name = "Farmer", currency = CurrencyType.coins, costValue = 0, needLevel = 1, sprites = new List<Sprite> { sprites[0] } },
			new Skin { name = "Cowboy", currency = CurrencyType.coins, costValue = 500, needLevel = 2, sprites = new List<Sprite> { sprites[1] } },
			new Skin { name = "Knight", currency = CurrencyType.gems, costValue = 20, needLevel = 3, sprites = new List<Sprite> { sprites[2] } },
		};
		Add<SkinManager>(Go("SkinManager"), "Skins", skins);
		GameObject canvas = Go("Canvas");
		Add<UIAutoscale>(canvas);
		return canvas;
	}

	static UIBlackPatch BlackPatch(GameObject canvas)
	{
		GameObject black = Go("BlackPatch", canvas, overlay: true);
		black.AddComponent<Image>();
		return Add<UIBlackPatch>(black, "processTime", 0.5f);
	}

	static void SkinImage(string name, GameObject parent, string owner)
	{
		Image image = Image(name, parent, true, skins[0].sprites[0]);
		SkinHelper helper = image.gameObject.AddComponent<SkinHelper>();
		FieldInfo f = typeof(SkinHelper).GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
		f.SetValue(helper, Enum.Parse(f.FieldType, owner));
	}

	static void LevelGroup(GameObject parent)
	{
		GameObject group = Go("PlayerLevelGroup", parent);
		Add<PlayerLevelScript>(group, "PlayerLevel", Label("Level", group), "PlayerExp", Label("Exp", group), "PlayerExpBar", Image("ExpBar", group));
	}

	static void Splash()
	{
		GameObject canvas = Shared();
		GameObject splash = Go("Splash", canvas);
		Add<SplashScript>(splash, "delay", 2f, "coinAnim", Animation("Coin", splash), "goatAnim", Animation("Goat", splash, 0.8f), "BlackScreen", BlackPatch(canvas));
	}

	static void Menu()
	{
		GameObject canvas = Shared();
		mainMenu menu = Add<mainMenu>(Go("MainMenu"));
		Names(canvas);
		GameObject main = Go("MainWindow", canvas);
		GameObject newGame = Go("NewGame", canvas, overlay: true);
		Set(menu, "MainWindowTab", main);
		Set(menu, "NewGameTab", newGame);
		Button("Play", main, () => { main.SetActive(false); newGame.SetActive(true); }, "t_0052");
		Button("Start", newGame, menu.StartGame, "t_0053");
		Add<LocalTextAutoReplace>(Label("Prize", newGame, "", "t_0032").gameObject, "replaceWith", "300");
		Button("Back", newGame, () => { newGame.SetActive(false); main.SetActive(true); }, text: "<");

		GameObject top = Go("Currency", canvas);
		UICurrencyPanel currency = Add<UICurrencyPanel>(top, "CoinsText", Label("Coins", top), "GemsText", Label("Gems", top));
		Button("AddCoins", top, () => menu.ShowCurrencyPanel(0), text: "+");
		Button("AddGems", top, () => menu.ShowCurrencyPanel(1), text: "+");

		LevelGroup(Go("Player", main));
		PlayerNamedScript named = Add<PlayerNamedScript>(Go("PlayerName", main));
		InputField field = named.gameObject.AddComponent<InputField>();
		field.onValueChanged.AddListener(_ => named.OnValueEdit());
		field.onEndEdit.AddListener(_ => named.OnNameChange());
		SkinImage("Avatar", main, "Menu");
		Add<cloudAutoMoving>(Go("Cloud", main), "speed", 40f);
		Add<RandomAnimFrameStart>(Animation("Tree", main, 2).gameObject);

		TasksPanel tasks = TasksWindow(canvas, menu);
		GameObject guards = Guards(canvas, currency);
		GameObject hall = Hall(canvas, tasks);
		GameObject settings = Settings(canvas);
		GameObject skinsWindow = SkinsWindow(canvas, currency);
		// The currency shops open over the windows that ask for them.
		Set(menu, "CurrencyPanels", new List<GameObject> { CurrencyShop(canvas, "CoinsShop", "coins"), CurrencyShop(canvas, "GemsShop", "gems") });
		Button tasksButton = Button("TasksButton", main, () => tasks.ShowTab(1), "t_0047");
		Button guardsButton = Button("GuardsButton", main, () => guards.SetActive(true), "t_0044");
		Button("HallButton", main, () => hall.SetActive(true), "t_0050");
		Button("SettingsButton", main, () => settings.SetActive(true), "t_0051");
		Button("SkinsButton", main, () => skinsWindow.SetActive(true), "t_0042");
		HighlightPoint Point(Button b, MenuHighlightArrowDirection direction)
		{
			GameObject point = Go("HighlightPoint", b.gameObject);
			Label("Arrow", point, "<==", active: false);
			return Add<HighlightPoint>(point, "ArrowDirection", direction);
		}
		Add<HighLightMenuNeedButtons>(Go("Highlights", canvas), "GuardsPoint", Point(guardsButton, MenuHighlightArrowDirection.Right), "TasksPoint", Point(tasksButton, MenuHighlightArrowDirection.Left));
		BlackPatch(canvas);
	}

	static void Names(GameObject parent) =>
		Add<Names>(Go("Names", parent),
			"FirstName", new List<string> { "John", "Anna", "Ivan", "Maria", "Peter", "Olga", "Sam", "Kate" },
			"LastName", new List<string> { "Smith", "Brown", "Petrov", "Miller", "Stone", "Wood", "Fox", "Hill" });

	static GameObject CurrencyShop(GameObject canvas, string name, string currency)
	{
		GameObject shop = Go(name, canvas, overlay: true);
		string[] prices = { "0.99 $", "4.99 $", "9.99 $" };
		for (int i = 0; i < prices.Length; i++)
		{
			GameObject pack = Go("Pack" + (i + 1), shop);
			Add<IAPPriceLocalizer>(pack, "productId", currency + "_" + (i + 1), "priceLbl", Label("Price", pack, prices[i]));
		}
		Button("Close", shop, () => shop.SetActive(false), text: "x");
		return shop;
	}

	static GameObject Row(string name, GameObject parent, bool reward)
	{
		GameObject row = Go(name, parent);
		if (reward) Add<TakeRewardButton>(Button("Back", row, null).gameObject);
		else Image("Back", row);
		Label("TaskName", row, "", "");
		Label("Description", row, "", "");
		if (reward)
		{
			Group("Icons", row, true, Enum.GetNames<RewardType>());
			Label("Value", row);
		}
		else
		{
			Button("Play", row, null, "t_0052");
			Slider("Progressbar", row);
			Label("Timer", row);
		}
		return row;
	}

	static TasksPanel TasksWindow(GameObject canvas, mainMenu menu)
	{
		GameObject panel = Go("TasksPanel", canvas);
		GameObject window = Go("Window", panel, overlay: true);
		GameObject rewardsTab = Go("RewardsTab", window);
		GameObject tasksTab = Go("TasksTab", window);
		var rewardRows = Enumerable.Range(1, 6).Select(i => Row("Reward" + i, rewardsTab, true)).ToList();
		var taskRows = Enumerable.Range(1, 6).Select(i => Row("Task" + i, tasksTab, false)).ToList();
		var taskParams = new List<TaskVariables>();
		void Task(TaskType type, TaskRank rank, int from, int to) =>
			taskParams.Add(new TaskVariables { type = type, rank = rank, needValueFrom = from, needValueTo = to });
		Task(TaskType.SingleBirdCollect, TaskRank.Normal, 10, 20);
		Task(TaskType.SingleGoatCollect, TaskRank.Normal, 5, 10);
		Task(TaskType.SinglePigCollect, TaskRank.Normal, 2, 6);
		Task(TaskType.CoinsCollect, TaskRank.Normal, 300, 600);
		Task(TaskType.TotalBirdCollect, TaskRank.Normal, 50, 100);
		Task(TaskType.TotalGoatCollect, TaskRank.Hard, 20, 40);
		Task(TaskType.TotalPigCollect, TaskRank.Hard, 10, 20);
		Task(TaskType.SingleHorseCollect, TaskRank.Hard, 1, 3);
		Task(TaskType.ExpirineceCollect, TaskRank.Hard, 500, 1000);
		Task(TaskType.SinglePetLose, TaskRank.Hard, 10, 20);
		Task(TaskType.WinSteps, TaskRank.Hard, 30, 50);
		Task(TaskType.TotalHorseCollect, TaskRank.Epic, 5, 10);
		Task(TaskType.SingleCowCollect, TaskRank.Epic, 1, 2);
		Task(TaskType.TotalCowCollect, TaskRank.Epic, 3, 6);
		Task(TaskType.WinsRow, TaskRank.Epic, 3, 5);
		Task(TaskType.TotalPetLose, TaskRank.Epic, 50, 100);
		var rewardParams = new List<RewardVariables>();
		void Reward(RewardType type, TaskRank rank, int from, int to) =>
			rewardParams.Add(new RewardVariables { rewardType = type, rank = rank, rewardValueFrom = from, rewardValueTo = to });
		Reward(RewardType.Coins, TaskRank.Normal, 100, 300);
		Reward(RewardType.Gems, TaskRank.Normal, 1, 2);
		Reward(RewardType.DogSmall, TaskRank.Normal, 1, 2);
		Reward(RewardType.Coins, TaskRank.Hard, 300, 600);
		Reward(RewardType.Gems, TaskRank.Hard, 2, 5);
		Reward(RewardType.DogBig, TaskRank.Hard, 1, 2);
		Reward(RewardType.VIP, TaskRank.Hard, 6, 12);
		Reward(RewardType.Coins, TaskRank.Epic, 1000, 2000);
		Reward(RewardType.Gems, TaskRank.Epic, 5, 10);
		Reward(RewardType.DogSmallThree, TaskRank.Epic, 1, 3);
		Reward(RewardType.DogBigTwo, TaskRank.Epic, 1, 2);
		Reward(RewardType.Coins, TaskRank.Epic, 500, 500);
		TasksPanel tasks = Add<TasksPanel>(panel, "InnerParameters", TaskVariables(), "TaskObjects", taskRows, "RewardObjects", rewardRows,
			"TasksParams", taskParams, "RewardsParams", rewardParams, "menu", menu, "ActiveTasks", new List<SingleTask>(), "Rewards", new List<SingleReward>());
		Set(menu, "TasksWindow", window);
		Set(menu, "TasksTabs", new List<GameObject> { rewardsTab, tasksTab });
		Button("RewardsTabButton", window, () => tasks.ShowTab(0), "t_0049");
		Button("TasksTabButton", window, () => tasks.ShowTab(1), "t_0047");
		Button("Close", window, () => { tasks.OnClosing(); window.SetActive(false); }, text: "x");
		return tasks;
	}

	static readonly string[] BoosterNames = { "Small dog", "Big dog", "Three small dogs", "Two big dogs" };

	/// <summary>The booster inventory and shop: InventoryShop and ItemsShop on one object.</summary>
	static GameObject Guards(GameObject canvas, UICurrencyPanel currency)
	{
		GameObject guards = Go("Guards", canvas);
		GameObject window = Go("Window", guards, false, overlay: true);
		GameObject buyWindow = Go("BuyBoostersWindow", guards, false, overlay: true);
		GameObject typesRow = Go("Types", window);
		GameObject slotsRow = Go("Slots", window);
		ItemsShop shop = null;
		var types = new List<BoosterType>();
		for (int id = 1; id <= 4; id++)
		{
			Button typeButton = Button("Type" + id, typesRow, null, text: BoosterNames[id - 1]);
			BoosterType type = Add<BoosterType>(typeButton.gameObject, "typeId", id, "count", Label("Count", typeButton.gameObject), "ActiveFrame", Go("ActiveFrame", typeButton.gameObject, false));
			typeButton.onClick.AddListener(() => type.SetItActive(true));
			int shown = id;
			Button("Buy", typeButton.gameObject, () => shop.ShowBuyMenu(shown), "t_0046");
			types.Add(type);
		}
		var slots = new List<BoosterSlot>();
		for (int n = 1; n <= 2; n++)
		{
			Button slotButton = Button("Slot" + n, slotsRow, null);
			GameObject locked = Go("Locked", slotButton.gameObject);
			var variants = new List<GameObject> { locked };
			for (int id = 1; id <= 4; id++) variants.Add(Label("Booster" + id, slotButton.gameObject, BoosterNames[id - 1], active: false).gameObject);
			BoosterSlot slot = Add<BoosterSlot>(slotButton.gameObject, "LevelNeeded", n == 1 ? 1 : 3, "Variants", variants,
				"ActiveFrame", Go("ActiveFrame", slotButton.gameObject, false), "lockText", Label("Lock", locked));
			slotButton.onClick.AddListener(() => slot.SetItActive(true));
			slots.Add(slot);
		}
		Add<InventoryShop>(guards, "BoosterVariants", types, "BoosterSlots", slots);
		shop = Add<ItemsShop>(guards, "Currencies", currency, "Boosters", types, "BuyBoostersWindow", buyWindow);
		Button("Close", window, () => window.SetActive(false), text: "x");

		// Packs per booster id: size, price, currency. The sizes are the ones the analytics name.
		GameObject buyTypes = Go("Types", buyWindow);
		int[,] packs = { { 3, 100, 10, 300, 30, 800 }, { 3, 150, 10, 450, 30, 1200 }, { 10, 5, 30, 12, 90, 30 }, { 10, 8, 30, 20, 90, 50 } };
		for (int id = 1; id <= 4; id++)
		{
			GameObject group = Go("Booster" + id, buyTypes);
			for (int p = 0; p < 3; p++)
			{
				CurrencyType paid = id <= 2 ? CurrencyType.coins : CurrencyType.gems;
				GameObject pack = Go("Pack" + packs[id - 1, p * 2], group);
				Group("ProdIcons", pack, true, BoosterNames);
				GameObject buy = Button("ButtonBuy", pack, null).gameObject;
				Label("Price", buy);
				Group("Currencies", buy, true, "coins", "gems");
				BoosterBuyButton buyButton = Add<BoosterBuyButton>(pack, "buyParameters", new BoosterBuyEvent { boosterId = id, addCount = packs[id - 1, p * 2], costValue = packs[id - 1, p * 2 + 1], currencyType = paid });
				buy.GetComponent<Button>().onClick.AddListener(buyButton.BuyBoosters);
			}
		}
		Button("Close", buyWindow, () => buyWindow.SetActive(false), text: "x");
		return window;
	}

	static GameObject Hall(GameObject canvas, TasksPanel tasks)
	{
		GameObject hallObject = Go("HallOfFame", canvas);
		GameObject window = Go("Window", hallObject, false, overlay: true);
		var places = new List<Transform>();
		for (int i = 1; i <= 10; i++)
		{
			GameObject place = Go("Place" + i, window);
			Image("Back", place);
			Label("Name", place);
			Label("Scores", place);
			Go("PlayerFrame", place, false);
			places.Add(place.transform);
		}
		hallObject.AddComponent<CurrentTimeScript>();
		Add<HallOfFame>(hallObject, "VIPcolor", Gold, "Places", places, "Clocks", new List<Text> { Label("Clock", window) }, "taskPanel", tasks);
		Button("Close", window, () => window.SetActive(false), text: "x");
		return window;
	}

	static GameObject Settings(GameObject canvas)
	{
		GameObject window = Go("Settings", canvas, false, overlay: true);
		UISettingsPanel panel = null;
		Toggle music = Toggle("Music", window, _ => panel.MusicBtn(), "t_0055");
		Toggle sound = Toggle("Sound", window, _ => panel.SoundBtn(), "t_0054");
		Toggle notif = Toggle("Notifications", window, _ => panel.NotifBtn(), "t_0056");
		var flags = new List<UISettingsPanel.FlagPos>
		{
			new UISettingsPanel.FlagPos { Id = "EN", flag = new Sprite { name = "flag_en" } },
			new UISettingsPanel.FlagPos { Id = "RU", flag = new Sprite { name = "flag_ru" } },
		};
		panel = Add<UISettingsPanel>(window, "musicBtnBox", music, "soundBtnBox", sound, "notifBtnBox", notif, "flagObj", Image("Flag", window), "flags", flags);
		Button("PrevFlag", window, panel.PrevFlagBtn, text: "<");
		Button("NextFlag", window, panel.NextFlagBtn, text: ">");
		settingsScript aids = Add<settingsScript>(window);
		Toggle("StartBird", window, aids.EnableStartBird, null, PlayerPrefs.GetInt("StartAnimal") == 1);
		Toggle("ProgressBar", window, aids.EnableProgressBar, null, PlayerPrefs.GetInt("ProgressBar") == 1);
		Toggle("DogsBoosts", window, aids.EnableDogsBoosts, null, PlayerPrefs.GetInt("DogsBoosts", 1) == 1);
		Button("Close", window, () => window.SetActive(false), text: "x");
		return window;
	}

	static GameObject SkinsWindow(GameObject canvas, UICurrencyPanel currency)
	{
		GameObject window = Go("Skins", canvas, false, overlay: true);
		var picks = new List<SkinPick>();
		for (int id = 0; id < skins.Length; id++)
		{
			GameObject pickObject = Go("Skin" + id, window);
			pickObject.AddComponent<Button>();
			Label("Name", pickObject, skins[id].name);
			SkinPick pick = null;
			Button buy = Button("Buy", pickObject, () => pick.BuySkin(), active: false);
			Label("Price", buy.gameObject);
			Group("Currency", buy.gameObject, true, "coins", "gems");
			GameObject lockObject = Go("Lock", pickObject);
			Label("Text", lockObject);
			pick = Add<SkinPick>(pickObject, "SkinId", id, "BuyButton", buy, "PickedObj", Go("Bought", pickObject, false), "Miniframe", Label("Picked", pickObject, "v", active: false).gameObject,
				"Lock", lockObject, "PickedCheck", Image("Check", pickObject), "checkStartColor", new Color(1, 1, 1, 0.3f));
			picks.Add(pick);
		}
		SkinImage("Preview", window, "Menu");
		Add<SkinShop>(window, "Picks", picks, "Currencies", currency);
		Button("Close", window, () => window.SetActive(false), text: "x");
		return window;
	}

	// ---- the match ----

	static readonly string[] AnimalNames = { "bird", "goat", "pig", "horse", "cow" };

	/// <summary>A die: faces named after their animal, each with its weight.</summary>
	static dice Dice(string name, GameObject parent, string[] faces, int[] weights, float x)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<Image>();
		var variants = faces.Select(f => Label(f, go, f).transform).ToList();
		foreach (Transform t in variants.Append(go.transform)) t.position = new Vector3(x, 0, 0);
		foreach (Transform face in variants) face.gameObject.AddComponent<Image>();
		return Add<dice>(go, "variants", variants, "uses", weights.ToList());
	}

	/// <summary>Each animal's child holds its count, "Image" and "buyNext" with the exchange cost.</summary>
	static animalsCounters Counters(GameObject parent, Action<string> exchange)
	{
		GameObject go = Go("Animals", parent);
		var counters = new List<Text>();
		for (int i = 0; i < AnimalNames.Length; i++)
		{
			GameObject animal = Go(AnimalNames[i], go);
			counters.Add(Label("Count", animal, "0"));
			Image("Image", animal);
			string next = i + 1 < AnimalNames.Length ? AnimalNames[i + 1] : null;
			Button buy = Button("buyNext", animal, exchange == null || next == null ? null : () => exchange(next));
			Label("Cost", buy.gameObject);
		}
		return Add<animalsCounters>(go, "counters", counters);
	}

	static GameObject Dogs(GameObject parent)
	{
		GameObject dogs = Go("Dogs", parent);
		for (int i = 1; i <= 2; i++)
		{
			GameObject dog = Go("Dog" + i, dogs);
			Label("Image", dog, i == 1 ? "Small dog" : "Big dog", active: false);
			Image("Image_none", dog);
			Image("back", dog, false);
			Image("back_none", dog);
			Label("cross", dog, "X", active: false);
		}
		return dogs;
	}

	static MovingAnimalsHelper Pets(GameObject parent)
	{
		GameObject pets = Go("Pets", parent);
		var animators = new[] { "FoxPets", "BearPets", "DogPets", "BigDogPets" }.Select(n => Go(n, pets).AddComponent<Animator>()).ToArray();
		return Add<MovingAnimalsHelper>(pets, "animators", animators);
	}

	static GameObject ProgressBar(GameObject parent, Transform owner)
	{
		Slider slider = Slider("ProgressBar", parent);
		Add<progressBarScript>(slider.gameObject, "mainScript", owner);
		return slider.gameObject;
	}

	static GameObject ResultWindow(string name, GameObject parent, mainscript main, bool won)
	{
		GameObject window = Go(name, parent, false, overlay: true);
		Label("Title", window, "", won ? "t_0059" : "t_0060");
		Label("ScoreValue", window).gameObject.AddComponent<UIGoldValueAnimator>();
		if (won)
		{
			Image vip = Image("VIP", window);
			vip.color = new Color(1, 1, 1, 0);
			Add<UIGoldValueAnimator>(Label("CoinsValue", window).gameObject, "VIPobj", vip.transform);
		}
		LevelGroup(window);
		Button("Menu", window, main.ToMenu, text: "Menu");
		Button("Again", window, main.NewGame, text: "Again");
		return window;
	}

	static void Match()
	{
		GameObject canvas = Shared();
		Add<AdManager>(Go("AdManager"));
		GameObject cameraObject = Go("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		mainscript main = cameraObject.AddComponent<mainscript>();

		// The second die's horse is never rolled (weight 0), but shows a horse copied from the first.
		string[] dice1Faces = { "fox", "horse", "bird", "goat", "pig" }, dice2Faces = { "bear", "cow", "bird", "goat", "pig", "horse" };
		int[] dice1Weights = { 1, 1, 6, 3, 2 }, dice2Weights = { 1, 1, 6, 2, 2, 0 };
		GameObject field = Go("Field", canvas);
		GameObject newAnimals = Go("NewAnimals", field);
		Go("activeFrame", field);
		animalsCounters animals = Counters(field, main.ExchangeAnimal);
		GameObject dogs = Dogs(field);
		GameObject dogsBuy = Go("DogsBuy", field);
		Button buyDog1 = Button("BuyDog1", dogsBuy, () => main.BuyDog(1));
		Button("BuyDog2", dogsBuy, () => main.BuyDog(2));
		GameObject Boost(int which, int countedVariant)
		{
			GameObject boost = Go("Dog" + which + "Boost", field, false);
			GameObject variants = Go("Variants", boost);
			for (int id = 0; id <= 4; id++)
			{
				GameObject variant = Image("Booster" + id, variants, false).gameObject;
				if (id == countedVariant) Label("Count", variant);
			}
			Button("BuyDog" + which, boost, () => main.CheatDog(which), text: "Free dog");
			return boost;
		}
		GameObject dog1Boost = Boost(1, 3), dog2Boost = Boost(2, 4);
		Button play = Button("Play", canvas, main.DropDices, "t_0052");
		Button exit = Button("Exit", canvas, main.ToMenu, text: "Exit");
		Add<UIPauseButtonAnimation>(Go("PauseOuter", exit.gameObject), "thisUIType", UIPauseButtonAnimation.UIPart.PauseOuter);
		Text playerName = Label("PlayerName", field);
		SkinImage("PlayerSkin", field, "Player");
		GameObject playerVip = Label("VIP", field, "VIP", active: false).gameObject;
		GameObject warning = Go("Warning", canvas, false, overlay: true);
		Label("WarningTimer", warning);
		var warningVariants = AnimalNames.Select(n => Label(n, warning, "Spend all your " + n + "s?").gameObject).ToList();
		Button("Yes", warning, main.AffirmExchange, text: "Yes");
		Button("No", warning, main.CancelExchange, text: "No");

		var enemies = new List<GameObject>();
		for (int i = 1; i <= 2; i++)
		{
			GameObject enemy = Go("Enemy" + i, canvas);
			GameObject player = Go("Player", enemy);
			Label("PlayerName", player);
			Go("activeFrame", player, false);
			GameObject arrivals = Go("NewAnimals", player);
			SkinImage("Skin", player, "Enemy" + i);
			Add<enemyMainscript>(player, "dice1", Dice("dice1", player, dice1Faces, dice1Weights, -100), "dice2", Dice("dice2", player, dice2Faces, dice2Weights, 100),
				"Animals", Counters(player, null), "Dogs", Dogs(player), "progressBar", ProgressBar(player, player.transform), "forNewAnimal", arrivals.transform, "MovePets", Pets(player));
			player.AddComponent<enemyAI>();
			enemies.Add(enemy);
		}

		GameObject target = Label("Target", canvas, "Collect one of every animal!", active: false).gameObject;
		Set(main, "dice1", Dice("dice1", field, dice1Faces, dice1Weights, -100));
		Set(main, "dice2", Dice("dice2", field, dice2Faces, dice2Weights, 100));
		Set(main, "animalsList", AnimalNames.Select((n, i) => new Animal { name = n, exchangeCost = new[] { 6, 5, 5, 5, 0 }[i] }).ToList());
		foreach (var (fieldName, value) in new (string, object)[] {
			("Animals", animals), ("Dogs", dogs), ("Dog1Boost", dog1Boost), ("Dog2Boost", dog2Boost), ("progressBar", ProgressBar(field, cameraObject.transform)),
			("enemyAIplayer", enemies), ("PlayerName", playerName), ("wonWindow", ResultWindow("Won", canvas, main, true)), ("loseWindow", ResultWindow("Lost", canvas, main, false)),
			("playButton", play.gameObject), ("warningWindow", warning), ("PlayerVIP", playerVip), ("forNewAnimal", newAnimals.transform), ("MovePets", Pets(field)),
			("moveNumberObj", Label("MoveNumber", canvas, "0")), ("WarningVariants", warningVariants), ("TargetPicture", target), ("ExitButton", exit.GetComponent<Image>()) })
			Set(main, fieldName, value);

		Tutorial(canvas, play.transform, buyDog1.transform, animals.transform.Find("bird/buyNext"));
		TasksPopup(canvas);
		BlackPatch(canvas);
	}

	static void Tutorial(GameObject canvas, Transform play, Transform buyDog, Transform buyGoat)
	{
		GameObject tutorial = Go("Tutorial", canvas);
		GameObject finger = Go("Finger", tutorial, false);
		Label("hand01", finger, "Tap here");
		Label("hand02", finger, "Tap here", active: false);
		Go("point", finger);
		GameObject circle = Go("BlackCircle", tutorial, false, overlay: true);
		Label("Text", circle, "Look here");
		string[] frames = { "The fox took the birds and goats!", "The dog chased the fox away.", "The bear took the pigs, horses and cows!" };
		for (int i = 1; i <= 7; i++)
		{
			GameObject message = Go("Message0" + i, tutorial);
			Go(i == 1 || i == 3 || i == 7 ? "point" : "point1", message);
			if (i == 2 || i >= 4 && i <= 6) Go("point2", message);
			if (i >= 4 && i <= 6) Label("Frames", message, frames[i - 4], active: false);
		}
		Add<Tutorial>(tutorial, "Finger", finger.transform, "BlackCircle", circle.transform, "TempParent", Go("TempParent", canvas).transform,
			"Message1ButtonPlay", play, "Message2ButtonDog", buyDog, "Message7ButtonGoat", buyGoat);
	}

	static void TasksPopup(GameObject canvas)
	{
		GameObject recorder = Go("TasksRecorder", canvas);
		GameObject popup = Go("TasksPopup", recorder, false);
		GameObject place = Go("TaskPlace", popup);
		((RectTransform)place.transform).rect = new Rect(0, 0, 600, 120);
		GameObject prefabs = Go("Prefabs", canvas, false);
		GameObject row = Go("TaskRow", prefabs);
		Image("Back", row);
		Label("TaskName", row);
		Label("Description", row);
		Button("Play", row, null);
		Slider("Progressbar", row);
		Label("Timer", row);
		Add<TasksRecorder>(recorder, "TaskObjects", new List<GameObject>(), "TaskPlaceExample", place.transform, "TaskPrefab", row, "ShowGroup", popup);
		Button("TasksButton", canvas, recorder.GetComponent<TasksRecorder>().TemporarilyShowTasks, "t_0047");
	}
}
