using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CustomUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The map shop (job 5): RMModel.ChangeToShopState → RMShopState → MapShopUIView.Show, then the shop's
/// own buttons as a player presses them (an item, then the info panel's buy or sell button; the equip
/// cursor's press; the tabs; leave), with the view tree built as its prefab wires it.
/// </summary>
public class ShopTests
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	// Where leaving the shop leads; here they only mark that the flow got there.
	class RMPlanMoveState : StateRMModel { }
	class RMArenaWinState : StateRMModel { }

	/// <summary>
	/// Tournament 2's first arena with Franklin, the map scene (MapWorld's) and its view: the HUD and
	/// scoreboard kept inactive as MapFlowTests keeps them (the shop state only hides and shows them),
	/// the float-number pool, the asset database's shop prefabs and sprites, and the shop view.
	/// </summary>
	static RMScene Open(out RRobot robot, out ShopData shop)
	{
		Main main = MapWorld.Start(2);
		// A first-time player has seen the equip tutorial's pop-up already; it is a view of its own.
		GameSaveManager.StoreBoolValue(GameSaveDataId.hasShownEquipTutorial, true);
		new GameObject("EventSystem").AddComponent<EventSystem>();
		GameObject uiCamera = new GameObject("UICamera");
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();
		RAssetDatabase assets = RAssetDatabase.Instance;
		assets.augmentViewDatabase = assets.gameObject.AddComponent<AugmentViewDatabase>();
		foreach (FieldInfo f in typeof(AugmentViewDatabase).GetFields().Where(f => f.FieldType == typeof(Sprite)))
			f.SetValue(assets.augmentViewDatabase, new Sprite());
		BattlePanelDatabase panels = assets.battlePanelDatabase;
		panels.augmentItemPrefab = Prefab<AugmentIconUIView>().gameObject;
		panels.upgradeItemPrefab = panels.augmentUpgradeItemPrefab = panels.itemRefillPrefab = panels.itemRevivePrefab = EngineLoop.CreatePrefab("Icon");
		panels.pickAndDropAugmentPrefab = Prefab<PickAndDropAugment>().gameObject;
		assets.panelDatabase = assets.gameObject.AddComponent<RPanelDatabase>();
		assets.panelDatabase.customizePanelAugmentInfoPrefab = Prefab<RCustomizePanelAugmentInfo>();
		MapWorld.Character(CharacterId.Franklin).vsPrefab = EngineLoop.CreatePrefab("FranklinVS");

		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		RMScene scene = MapWorld.CreateMapScene(main.game, new RMShopState(), new RMPlanMoveState(), new RMArenaWinState());
		// The grid wired as RMGrid wires it (the robot's reachable hexes are shown again on leaving).
		scene.model.grid.controller.ChangeModel(scene.model.grid.model);
		scene.model.grid.model.Init(scene);
		robot = main.game.userList[0].Robot;
		shop = main.game.gridModel.shopDictionary.Values.First();

		GameObject hud = new GameObject("HUD");
		hud.SetActive(false);
		RMView view = scene.view = new GameObject("RMView").AddComponent<RMView>();
		view.ChangeModel(scene.model);
		view.sceneUIView = Build<RMGameUIView>(hud.transform);
		view.scoreboardUIView = Build<MapScoreboardUIView>(hud.transform);
		// As RMGameUIView.Init and UpdateRobot leave it.
		typeof(RMGameUIView).GetField("mapView", Any).SetValue(view.sceneUIView, view);
		typeof(RMGameUIView).GetField("robot", Any).SetValue(view.sceneUIView, robot);
		PoolManager pools = new PoolManager();
		FloatNumber number = Prefab<FloatNumber>();
		number.isUI = true;
		Child(number.transform, typeof(TextMeshProUGUI));
		pools.createPool("FloatNumber_UI", number.gameObject, 2);
		scene.model.GetType().GetProperty("poolManager", Any).SetValue(scene.model, pools);

		// The shop view as its prefab holds it, under the scene's canvas; built inactive so every
		// reference is in place before the Awakes run.
		GameObject canvas = new GameObject("Canvas");
		canvas.SetActive(false);
		MapShopUIView ui = view.shopUIView = Build<MapShopUIView>(canvas.transform);
		ui.gameObject.AddComponent<Canvas>();
		ui.animatorHandler.gameObject.AddComponent<Animator>();
		Child(ui.backButton.transform, typeof(TextMeshProUGUI), typeof(UiTextButton));
		MapShopUIView_BuyItemList buyList = ui.buyMenu.itemList;
		buyList.augmentButtonList = Enumerable.Range(0, 4).Select(i => Build<MapShopUIView_ItemButton>(buyList.itemContainer)).ToArray();
		ui.sellMenu.itemList.scrollRect.gameObject.AddComponent<Mask>();
		ui.sellMenu.itemList.itemButtonPrefab = Prefab<MapShopUIView_ItemButton>().gameObject;
		MapShopUIView_Customise custom = ui.customiseMenu;
		Slots(custom.equippedPanel.mapSlotHolder, 4, AugmentUISlot.Type.Map);
		Slots(custom.equippedPanel.battleSlotHolder, 4, AugmentUISlot.Type.Battle);
		Slots(custom.unequippedPanel.slotHolder.transform, 12, AugmentUISlot.Type.Unequipped);
		GameObject anchor = Child(custom.equippedPanel.heartSlotHolder);
		anchor.name = "Anchor";
		Child(anchor.transform, typeof(Image));
		canvas.SetActive(true);
		ui.Init(view);
		return scene;
	}

	/// <summary>A prefab object holding the component, wired as its prefab.</summary>
	static T Prefab<T>() where T : Component
	{
		GameObject go = EngineLoop.CreatePrefab(typeof(T).Name);
		return (T)Wire(Add(go, typeof(T)), 0);
	}

	static T Build<T>(Transform parent) where T : Component
	{
		return (T)Wire(Child(parent, typeof(T)).GetComponent<T>(), 0);
	}

	static GameObject Child(Transform parent, params Type[] types)
	{
		GameObject go = new GameObject(types.Length > 0 ? types[0].Name : "Child");
		go.transform.SetParent(parent);
		foreach (Type type in types)
			Add(go, type);
		return go;
	}

	/// <summary>A UI object: a RectTransform, the component, and what the component needs beside it.</summary>
	static Component Add(GameObject go, Type type)
	{
		go.AddComponent<RectTransform>();
		if (type == typeof(Transform) || type == typeof(RectTransform))
			return go.transform;
		if (type == typeof(UIButton))
			go.AddComponent<Button>();
		Component c = go.GetComponent(type) ?? go.AddComponent(type);
		if (c is ScrollRect)
			((ScrollRect)c).content = (RectTransform)Child(go.transform, typeof(RectTransform)).transform;
		return c;
	}

	/// <summary>
	/// Each public scene-object field of the game's own component that is still empty gets a child
	/// holding it (arrays start empty), and those children are wired in turn, as the prefab is.
	/// </summary>
	static Component Wire(Component c, int depth)
	{
		if (c.GetType().Assembly != typeof(Main).Assembly || depth > 4)
			return c;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.GetValue(c) as UnityEngine.Object != null || f.GetValue(c) is Array)
				continue;
			if (t == typeof(GameObject))
				f.SetValue(c, Child(c.transform));
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
				f.SetValue(c, Wire(Add(Child(c.transform), t), depth + 1));
			else if (t.IsArray && typeof(Component).IsAssignableFrom(t.GetElementType()))
				f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
		}
		return c;
	}

	static void Slots(Transform holder, int count, AugmentUISlot.Type type)
	{
		for (int i = 0; i < count; i++)
			Build<AugmentUISlot>(holder).slotType = type;
	}

	/// <summary>A shop item's button in the list, then the info panel's buy (or sell) button.</summary>
	static void Buy(MapShopUIView_ItemButton item, MapShopUIView_ItemInfo info)
	{
		item.ClickItem();
		Assert.True(info.buyButton.gameObject.activeSelf, "the item can't be bought");
		info.buyButton.onButtonClick();
	}

	[Fact]
	public void HealthAndUpgradesCostTheShopsPricesUpToTheTournamentsCaps()
	{
		RMScene scene = Open(out RRobot robot, out ShopData shop);
		// A map shop's prices vary around the base: health within 12% in tens, sell rate at most the buy rate.
		Assert.Equal(0, shop.healthPrice % 10);
		Assert.InRange(shop.healthPrice, RBGameProperties.HealthPointCost * .88f - 10, RBGameProperties.HealthPointCost * 1.12f + 10);
		Assert.InRange(shop.buyPricePercentage, .8f, 1.2f);
		Assert.InRange(shop.sellPricePercentage, shop.buyPricePercentage - .25f, shop.buyPricePercentage);
		shop.healthPrice = 100;
		shop.upgradePricePercentage = 1;
		robot.Health = 6;
		// The robot's cash, set on its field: a gain through Money reports achievement progress, whose
		// platform start runs the licence check, and that ends the frames that leaving the shop needs.
		typeof(RRobot).GetField("money", Any).SetValue(robot, 5000);
		RMRobotController controller = scene.model.nonAIRobotList[0].controller;
		scene.model.ChangeToShopState(shop, controller);
		MapShopUIView ui = scene.view.shopUIView;
		MapShopUIView_BuyItemList list = ui.buyMenu.itemList;
		Assert.False(scene.view.sceneUIView.gameObject.activeSelf);
		Assert.True(ui.gameObject.activeInHierarchy);

		// The refill fills the missing health at the shop's price a point; then both health items are sold out.
		Assert.Equal("400", list.refillButton.priceLabel.text);
		Buy(list.refillButton, ui.buyMenu.itemInfo);
		Assert.Equal(10, robot.Health);
		Assert.Equal(4600, robot.Money);
		Assert.True(list.refillButton.soldOut && list.reviveButton.soldOut);
		Assert.False(ui.buyMenu.itemInfo.item.activeSelf);

		// A max-health point (750 * 1.05, to the hundred) raises health and max health together.
		Buy(list.healthUpgradeButton, ui.buyMenu.itemInfo);
		Assert.Equal(11, robot.maxHealth);
		Assert.Equal(11, robot.Health);
		Assert.Equal(3800, robot.Money);
		Assert.Equal("800", list.healthUpgradeButton.priceLabel.text);

		// An augment slot (1000, to be shown on the equip tab), then the next costs more (1500).
		Buy(list.augmentUpgradeButton, ui.buyMenu.itemInfo);
		Assert.Equal(3, robot.maxEquippedAugments);
		Assert.Equal(1, robot.augmentManager.newAugmentSlots);
		Assert.Equal(2800, robot.Money);
		Assert.Equal("1500", list.augmentUpgradeButton.priceLabel.text);
		Assert.False(list.augmentUpgradeButton.soldOut);
		// At the tournament's caps (4 slots, 17 max health) the upgrades are sold out.
		robot.UpdateMaxEquippedAugments(4);
		list.UpdateItemAvailability(false);
		Assert.True(list.augmentUpgradeButton.soldOut);
		Assert.False(list.healthUpgradeButton.soldOut);
		robot.maxHealth = 17;
		list.UpdateItemAvailability(false);
		Assert.True(list.healthUpgradeButton.soldOut);
		// Short of money, the info panel shows the note instead of the buy button.
		robot.Money = 100;
		list.augmentButtonList[0].ClickItem();
		Assert.True(ui.buyMenu.itemInfo.item.activeSelf);
		Assert.False(ui.buyMenu.itemInfo.buyButton.gameObject.activeSelf);
		Assert.True(ui.buyMenu.itemInfo.noMoney.activeSelf);

		// Leaving plays the slide-out, then the robot plans its move again, with the HUD back.
		ui.backButton.onButtonClick();
		TestWorld.RunUntil(() => scene.model.stateMachine.currentState is RMPlanMoveState, 200);
		Assert.False(ui.gameObject.activeSelf);
		Assert.True(scene.view.sceneUIView.gameObject.activeSelf);
		Assert.Null(((RMShopState)scene.model.stateMachine.GetState("RMShopState")).shopData);
	}

	[Fact]
	public void BoughtAugmentIsSoldOutThenEquippedInAFreeSlotAndSoldBack()
	{
		RMScene scene = Open(out RRobot robot, out ShopData shop);
		shop.buyPricePercentage = 1.1f;
		shop.sellPricePercentage = .9f;
		robot.Money = 5000;
		var errors = new List<string>();
		Action<string> onError = errors.Add;
		RMapMessageBus.OnShowErrorPopUp += onError;
		try
		{
			scene.model.ChangeToShopState(shop, scene.model.nonAIRobotList[0].controller);
			MapShopUIView ui = scene.view.shopUIView;
			// The first augment of the shop's stock that Franklin doesn't own yet.
			int index = shop.augmentIdList.FindIndex(a => robot.augmentManager.RetrieveOwnedAugmentById(a) == null);
			MapShopUIView_ItemButton first = ui.buyMenu.itemList.augmentButtonList[index];
			string id = shop.augmentIdList[index];
			AugmentData data = AugmentDatabase.RetrieveAugmentDataById(id);
			int price = Mathf.RoundToInt(data.Price * 1.1f / 10) * 10;

			// Bought at the shop's rate: owned, new, and this shop has no more of it.
			Buy(first, ui.buyMenu.itemInfo);
			Assert.Equal(5000 - price, robot.Money);
			AugmentModel bought = robot.augmentManager.RetrieveOwnedAugmentById(id);
			Assert.NotNull(bought);
			Assert.Equal(shop.id, bought.shopId);
			Assert.Contains(bought, robot.augmentManager.newAugmentList);
			Assert.Equal(new[] { id }, shop.soldOutAgumentList);
			Assert.Equal(shop.augmentIdList.Count - 1, shop.NumAvailableAugments);
			Assert.True(first.soldOut);
			first.ClickItem();
			Assert.False(ui.buyMenu.itemInfo.item.activeSelf);

			// The equip tab clears the new marks; the heart and the first augment fill both slots, so the
			// press on the bought one is refused until a slot is bought.
			ui.customizeButton.onButtonClick();
			Assert.Empty(robot.augmentManager.newAugmentList);
			RMGamePadShopCursor cursor = ui.customiseMenu.gamePadShopCursor;
			Assert.Same(bought, cursor.CurrentAugment.model);
			Assert.Equal(2, robot.augmentManager.NumEquippedAugments);
			cursor.DispatchOnEquip();
			Assert.False(robot.augmentManager.HasEquippedAugment(bought));
			Assert.Single(errors);
			ui.buyButton.onButtonClick();
			Buy(ui.buyMenu.itemList.augmentUpgradeButton, ui.buyMenu.itemInfo);
			ui.customizeButton.onButtonClick();
			cursor.DispatchOnEquip();
			Assert.True(robot.augmentManager.HasEquippedAugment(bought));
			Assert.Contains(ui.customiseMenu.equippedPanel.augmentList, p => p.model == bought);

			// The heart augment can't be sold; the bought one sells at the shop's sell rate, unequipped.
			ui.sellButton.onButtonClick();
			List<MapShopUIView_ItemButton> sell = ui.sellMenu.itemList.itemButtonList;
			sell.Single(b => b.itemData.isHeartAugment).ClickItem();
			Assert.False(ui.sellMenu.itemInfo.buyButton.gameObject.activeSelf);
			int money = robot.Money;
			Buy(sell.Single(b => b.itemData.id == id), ui.sellMenu.itemInfo);
			Assert.Equal(money + Mathf.RoundToInt(data.Price * .9f / 10) * 10, robot.Money);
			Assert.Null(robot.augmentManager.RetrieveOwnedAugmentById(id));
			Assert.False(robot.augmentManager.HasEquippedAugment(bought));
			Assert.DoesNotContain(ui.sellMenu.itemList.itemButtonList, b => b.itemData.id == id);
		}
		finally
		{
			RMapMessageBus.OnShowErrorPopUp -= onError;
		}
	}
}
