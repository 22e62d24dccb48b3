/*
 * Drives the game's menu, upgrade, powerup, store and ad screens through GameTest's command player
 * and checks stored PlayerPrefs, shown texts, page indices, log lines and scene names. Each test
 * begins from GameTest's fresh start with no saved progress. The helpers build on one another:
 * ToUpgrade goes through ToMenuClaimed, which goes through ToMenu. The last few tests create
 * objects directly to check Gradient, ButtonClickEffect, the curve mover Test and TypeCasting
 * without going through any scene.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : GameTest
{
    static void Menu(string button) { Do("click Menu_Handler.OnButtonClick " + button); }
    /// <summary>
    /// Gives the index of the first active page, or -1 if none is active; if several pages were
    /// active, the lowest index would win.
    /// </summary>
    static int PageShown => Array.FindIndex(UI_Handler._instance.mg_Pages, p => p.activeSelf);
    static int Coins => PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);
    /// <summary>
    /// Level numbers are 1-based while Img_Levels is 0-based, so level 25 reads Img_Levels[24]; an
    /// alpha of 1 marks an open level and 0.5 a locked one.
    /// </summary>
    static float LevelAlpha(int level) => Example3DObjectCharacter.mee.Img_Levels[level - 1].color.a;

    /// <summary>
    /// Claiming the bonus leaves the menu on page 1 with exactly 1000 coins, which is the start
    /// most tests below count from.
    /// </summary>
    static void ToMenuClaimed() { ToMenu(); Menu("Btn_BonusClaim"); }

    static void ToUpgrade(int coins = 1000)
    {
        ToMenuClaimed();
        // The coins are set after the claim, because the claim sets the total to 1000 and would
        // overwrite an earlier value.
        PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, coins);
        Menu("Btn_Levels");
        // Level 1 is in view at first, so this selects it and goes through Loading to Upgrade; one
        // more frame then runs before any Upgrade text is read, as Open does after LoadSceneNow.
        Do("click LevelSelection_Handler.OnButtonClick Btn_LevelSelect");
        Assert.True(WaitUntil(() => Scene == "Upgrade", 3));
        EngineHost.Frame();
    }

    static void Upgrade(string button) { Do("click Upgrade_Manager.On_BtnClick " + button); }
    static void Powerup(string button) { Do("click Powerup_Handler.On_BtnClick " + button); }

    [Fact]
    public void BonusClaimSetsCoinsShowsHomeAndIsSaved()
    {
        // Starting from 250 shows that the claim replaces the total rather than adding to it: the
        // result is 1000, not 1250.
        PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, 250);
        ToMenu();
        Assert.Equal(0, PageShown);
        Menu("Btn_BonusClaim");
        Assert.Equal(1000, Coins);
        Assert.Equal(1, PageShown);
        Assert.Equal("1000", Shown("Text_Coins_Home"));
        Assert.Equal(1, PlayerPrefs.GetInt(MyGamePrefs.WelcomeBonus));
        // Reloading Menu opens straight onto page 1, because the stored WelcomeBonus of 1 skips
        // the bonus page 0.
        EngineHost.LoadSceneNow("Menu");
        EngineHost.Frame();
        Assert.Equal(1, PageShown);
    }

    [Fact]
    public void MenuButtonsShowTheirPagesAndBackButtonsReturn()
    {
        PlayerPrefs.SetInt(MyGamePrefs.mb_TutoDone, 1);
        ToMenuClaimed();
        // Each pair gives a button and the page expected after it. Back buttons return to where
        // their page was opened: FreeCoins opened from Shop (5) goes back to 5 and from Levels (8)
        // back to 8, and Shop opened from Levels goes back to 8 rather than 3.
        var steps = new (string button, int page)[]
        {
            ("Btn_Settings", 2), ("Btn_Credits", 4), ("Btn_Credits_Back", 2), ("Btn_Store", 3), ("Btn_Shop", 5),
            ("Btn_Shop_FreeCoins", 6), ("Btn_FreeCoins_Pack", 5), ("Btn_Shop_FreeCoins", 6), ("Btn_BackFree", 5),
            ("Btn_Shop_Back", 3), ("Btn_Home", 1), ("Btn_Play", 7), ("Btn_Levels", 8),
            ("Btn_Shop_FreeCoins", 6), ("Btn_BackFree", 8), ("Btn_Shop", 5), ("Btn_Shop_Back", 8),
        };
        foreach (var (button, page) in steps)
        {
            Menu(button);
            // The message names the button and the page actually shown, so a failure points to its
            // step.
            Assert.True(page == PageShown, button + " shows page " + PageShown);
        }
        // GameTest clears PlayerPrefs, so the mode of 1 is stored somewhere along this walk
        // through the menu, while the scene stays Menu throughout.
        Assert.Equal(1, PlayerPrefs.GetInt(MyGamePrefs.SelectedGameMode));
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void SoundButtonTogglesVolumeTextAndSprite()
    {
        ToMenuClaimed();
        Menu("Btn_Settings");
        Image button = Find<Sound_Pref>().Sound_Btn;
        // GameTest starts with sound on and volume 1, so the first click turns the sound off and
        // the second brings it back.
        Do("click Sound_Pref.Btn_SoundClick");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("Sound Off", Shown("Text_SoundStatus"));
        Assert.Equal("Sound_Off", button.sprite.name);
        Do("click Sound_Pref.Btn_SoundClick");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("Sound On", Shown("Text_SoundStatus"));
        Assert.Equal("Sound_On", button.sprite.name);
    }

    [Fact]
    public void SignInButtonShowsSignInSpriteAfterOneSecond()
    {
        Assert.True(WaitUntil(() => Scene == "Menu", 4));
        Image button = Menu_Handler._instance.Btn_SignIn.GetComponent<Image>();
        // The sprite is still null 0.8 s after Menu appears and is set by 1.1 s, so the swap falls
        // between the two checks.
        Wait(0.8f);
        Assert.Null(button.sprite);
        Wait(0.3f);
        Assert.Same(Menu_Handler._instance.sp_SignIn, button.sprite);
    }

    [Fact]
    public void LockedLevelIsRefusedAndLevelOneLeadsToUpgrade()
    {
        ToMenuClaimed();
        Menu("Btn_Levels");
        // Dragging from x 600 to 400 brings level 2 into view; since it is locked, the click is
        // refused and the scene is still Menu 1.5 s later.
        Do("swipe 600 240 400 240");
        Assert.Contains("---- Level in View::::2", Log);
        Do("click LevelSelection_Handler.OnButtonClick Btn_LevelSelect");
        Assert.Contains("---- This is Locked Level", Log);
        Wait(1.5f);
        Assert.Equal("Menu", Scene);
        // Dragging back shows level 1 again; the click stores it and switches to Loading at once,
        // and Upgrade follows within 2 s.
        Do("swipe 400 240 600 240", "click LevelSelection_Handler.OnButtonClick Btn_LevelSelect");
        Assert.Equal(1, PlayerPrefs.GetInt(MyGamePrefs.Selected_Level));
        Assert.Equal("Loading", Scene);
        Assert.True(WaitUntil(() => Scene == "Upgrade", 2));
    }

    [Fact]
    public void UnlockAllLevelsMakesEveryLevelOpaque()
    {
        ToMenuClaimed();
        Menu("Btn_Levels");
        Assert.Equal(1f, LevelAlpha(1));
        Assert.Equal(0.5f, LevelAlpha(2));
        // This unlocks all levels: UnlockedLevels goes from 1 to 25, every level image turns
        // opaque and the unlock button hides.
        Do("click MyAdsManager.UnlockAll_Levels");
        Assert.Equal(25, PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels));
        Assert.Equal(1f, LevelAlpha(2));
        Assert.Equal(1f, LevelAlpha(25));
        Assert.False(Menu_Handler._instance.Btn_LevelUnlock[0].activeSelf);
    }

    [Fact]
    public void UpgradeScreenRefusesLockedTrainAndPlaysLevelsWithTrainOne()
    {
        ToUpgrade();
        Assert.Equal("1000", Shown("Text_Coins"));
        Assert.Equal("Train 1", Shown("Text_TrainName"));
        Assert.Equal("Unlocked", Shown("Text_Lock"));
        // Train 2 is locked, so Play is refused and the screen stays on Upgrade; stepping back to
        // train 1 lets Play store it and open GamePlay, the scene reached from level select.
        Upgrade("Btn_Next");
        Assert.Equal("Train 2", Shown("Text_TrainName"));
        Assert.Equal("Locked", Shown("Text_Lock"));
        Upgrade("Btn_Play");
        Assert.Contains("---- This Train is Locked", Log);
        Wait(1.5f);
        Assert.Equal("Upgrade", Scene);
        Upgrade("Btn_Previous");
        Upgrade("Btn_Play");
        Assert.Equal(1, PlayerPrefs.GetInt(MyGamePrefs.Selected_Train));
        Assert.True(WaitUntil(() => Scene == "GamePlay", 2));
    }

    [Fact]
    public void VideoUnlocksTrainInViewAndEndlessPlaysWithIt()
    {
        ToMenuClaimed();
        // Endless goes straight to Upgrade without level select, and its Play then opens Endless
        // instead of GamePlay.
        Menu("Btn_EndLess");
        Assert.True(WaitUntil(() => Scene == "Upgrade", 2));
        Upgrade("Btn_Next");
        Do("click MyAdsManager.VideoSucces_UpgradeUnlock");
        Assert.Equal("Unlocked", Shown("Text_Lock"));
        // The string holds one flag per train, the first for train 1; the video unlocks train 2,
        // which is in view, giving "11000000" from the starting "10000000".
        Assert.Equal("11000000", PlayerPrefs.GetString(MyGamePrefs.UnlockedTrains));
        Upgrade("Btn_Play");
        Assert.Equal(2, PlayerPrefs.GetInt(MyGamePrefs.Selected_Train));
        Assert.True(WaitUntil(() => Scene == "Endless", 2));
    }

    [Fact]
    public void LighteningBuyTakesCoinsAndAddsThreeCharges()
    {
        ToUpgrade();
        Upgrade("Btn_Powerup");
        Powerup("Btn_Lightening");
        // The first charge pack costs 500, so 1000 coins become 500, the count becomes 3 and the
        // next price shown is 1000.
        Assert.Equal(500, Coins);
        Assert.Equal("500", Shown("Text_Coins"));
        Assert.Equal(3, PlayerPrefs.GetInt(MyGamePrefs.LighteningCount));
        Assert.Equal("3", Shown("Text_L_Count"));
        Assert.Equal("1000", Shown("Text_L_Cost"));
    }

    [Fact]
    public void PowerupPriceRisesAndTooFewCoinsOpensPacks()
    {
        // The price rises by 500 a buy: 1500 - 500 leaves 1000, and 1000 - 1000 leaves 0 with 6
        // charges and a next price of 1500.
        ToUpgrade(1500);
        Upgrade("Btn_Powerup");
        Powerup("Btn_Lightening");
        Powerup("Btn_Lightening");
        // Exactly the cost (1000) is enough.
        Assert.Equal(0, Coins);
        Assert.Equal("1500", Shown("Text_L_Cost"));
        // With 0 coins against a price of 1500, nothing is taken and the count stays 6; the packs
        // page is checked 0.5 s later in place of the powerup page.
        Powerup("Btn_Lightening");
        Wait(0.5f);
        Assert.True(Upgrade_Manager._instance.mg_PacksPage.activeSelf);
        Assert.False(Upgrade_Manager._instance.mg_PowerupPage.activeSelf);
        Assert.Equal(0, Coins);
        Assert.Equal(6, PlayerPrefs.GetInt(MyGamePrefs.LighteningCount));
    }

    [Fact]
    public void UnpaidPurchaseIsTrackedFailedAndChangesNothing()
    {
        ToMenuClaimed();
        Menu("Btn_Store");
        // The log names product 3 coins_1000 and product 0 unlock_all_levels; since GameTest sets
        // AnswersPaid false, both fail and coins and levels stay as they were.
        Do("click Purchaser.BuyProductID 3", "click Purchaser.BuyProductID 0");
        Assert.Contains("Analytics: coins_1000 = failed", Log);
        Assert.Contains("Analytics: unlock_all_levels = failed", Log);
        Assert.Equal(1000, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels));
    }

    [Fact]
    public void PaidPurchasesAddCoinsAndUnlockAllLevelsAndTrains()
    {
        ToMenuClaimed();
        // Statics live on between tests, so this drops an Upgrade_Manager left by an earlier test
        // in the same run.
        Upgrade_Manager._instance = null; // as at a start: no Upgrade screen opened yet
        UnityPurchasing.AnswersPaid = true;
        Menu("Btn_Store");
        Do("click Purchaser.BuyProductID 3");
        // A paid coins pack adds to the claimed total: 1000 + 1000 = 2000.
        Assert.Equal(2000, Coins);
        // Product 2 unlocks all 25 levels and all eight trains, and hides the unlock buttons on
        // the menu.
        Do("click Purchaser.BuyProductID 2");
        Assert.Equal(25, PlayerPrefs.GetInt(MyGamePrefs.UnlockedLevels));
        Assert.Equal("11111111", PlayerPrefs.GetString(MyGamePrefs.UnlockedTrains));
        Assert.False(Find<Menu_Handler>().Btn_LevelUnlock[0].activeSelf);
        Assert.False(Find<Menu_Handler>().Btn_TrainUnlock[0].activeSelf);
        Assert.Contains("Analytics: unlock_all_levels_trains = success", Log);
        Menu("Btn_Home");
        Assert.Equal("2000", Shown("Text_Coins_Home"));
        Menu("Btn_Levels");
        Assert.Equal(1f, LevelAlpha(25));
    }

    [Fact]
    public void WatchAndEarnAddsFiveHundredAndShowsToast()
    {
        ToMenuClaimed();
        // The "wait 0.1" command gives the toast time to be logged; 1000 + 500 = 1500.
        Do("click MyAdsManager.VideoSucces_WatchandEarn", "wait 0.1");
        Assert.Equal(1500, Coins);
        Assert.Equal("1500", Shown("Text_Coins_Home"));
        Assert.Contains("Toast: Congratulations you got 500 Coins..", Log);
    }

    [Fact]
    public void MenuAdAsksSignInOnceAndRateShareFollowTheirLevels()
    {
        ToMenu();
        Assert.Contains("Ads: Menu at level 1, no ad shown", Log);
        // The first menu visit, at level 1, shows no ad and stores FirstTime as "Done".
        Assert.Equal("Done", PlayerPrefs.GetString("FirstTime"));
        EngineHost.LoadSceneNow("Menu");
        Wait(0.1f);
        // Exactly one line asks for sign-in across both menu visits, so the reload does not ask
        // again.
        Assert.Single(Log.Split('\n'), l => l.StartsWith("Sign-in asked"));

        MyAdsManager.myScript.CheckRate(4, 0.5f);
        MyAdsManager.myScript.CheckShare(4, 0.5f);
        MyAdsManager.myScript.CheckRate(3, 1f);
        MyAdsManager.myScript.CheckShare(5, 1f);
        // Nothing is asked by 0.8 s, although the 0.5 s of the first two calls has passed, so
        // level 4 asks for neither. Level 3's rate and level 5's share are both asked between 0.8
        // s and 1.1 s, in line with their 1 s.
        Wait(0.8f);
        Assert.DoesNotContain("dialog asked", Log);
        Wait(0.3f);
        Assert.Contains("Ads: rate dialog asked", Log);
        Assert.Contains("Ads: share dialog asked", Log);
        Do("click MyAdsManager.Check_MoreGamesLink");
        Assert.Contains("Ads: more games asked", Log);
    }

    [Fact]
    public void HouseAdShowsTextureAndClickOpensMarketThenMenu()
    {
        MenuAdHandler ad = MenuAdHandler.Instance;
        // The ad object exists from the start but stays hidden until Enable is called.
        Assert.False(ad.gameObject.activeSelf);
        // Holds the splash as if a house ad were up; the click's own load then goes on after 1 s.
        AdsManager.Instance.nextSceneLoadingDelay = 60;
        Wait(0.1f);
        AdsManager.Instance.nextSceneLoadingDelay = 1;
        var tex = new Texture2D(64, 32);
        ad.Enable(tex);
        Assert.True(ad.gameObject.activeSelf);
        // The sprite Enable builds keeps the given texture itself, not a copy.
        Assert.Same(tex, ad.menuAdBg.sprite.texture);
        ad.ClickOnAd();
        Assert.Contains("OpenURL: https://play.google.com/store", Log);
        Assert.False(ad.gameObject.activeSelf);
        // After the click the ad hides, Loading comes within 1.2 s of the 1 s delay, and Menu
        // follows within another 1.2 s.
        Assert.True(WaitUntil(() => Scene == "Loading", 1.2f));
        Assert.True(WaitUntil(() => Scene == "Menu", 1.2f));
    }

    /// <summary>
    /// Returns only the red channel of vertex i, which is enough to tell where the gradient placed
    /// it.
    /// </summary>
    static byte Red(VertexHelper h, int i) { var v = new UIVertex(); h.PopulateUIVertex(ref v, i); return v.color.r; }

    [Fact]
    public void GradientColorsByHeightOrWidthOnlyWhenActive()
    {
        var h = new VertexHelper();
        // Four corners at ±50 and a centre at (0, 0) are all coloured 9; the two triangles share
        // the centre as vertex 2.
        foreach (var (x, y) in new[] { (-50, -50), (50, -50), (0, 0), (-50, 50), (50, 50) })
            h.AddVert(new Vector3(x, y), new Color32(9, 9, 9, 255), Vector2.zero);
        h.AddTriangle(0, 1, 2);
        h.AddTriangle(2, 3, 4);
        Gradient g = new GameObject("G").AddComponent<Gradient>();
        g.enabled = false;
        // A disabled effect leaves the mesh as it was, so the centre keeps 9.
        g.ModifyMesh(h);
        Assert.Equal(9, Red(h, 2));
        g.enabled = true;
        g.ModifyMesh(h);
        // Vertically, red follows y from -50 to 50: the bottom corners get 0, the top ones 255 and
        // the centre, halfway, gets 127.
        Assert.Equal(new byte[] { 0, 0, 127, 255, 255 }, new[] { Red(h, 0), Red(h, 1), Red(h, 2), Red(h, 3), Red(h, 4) });
        g.GradientType = Gradient.Type.Horizontal;
        g.ModifyMesh(h);
        // Horizontally the same scale follows x, so vertices 0 and 3 at x -50 get 0, vertices 1
        // and 4 get 255 and the centre gets 127.
        Assert.Equal(new byte[] { 0, 255, 127, 0, 255 }, new[] { Red(h, 0), Red(h, 1), Red(h, 2), Red(h, 3), Red(h, 4) });
    }

    [Fact]
    public void ButtonPressShrinksThenSpringsBackIgnoringPressesMeanwhile()
    {
        var button = new GameObject("B");
        button.AddComponent<Image>();
        var effect = button.AddComponent<ButtonClickEffect>();
        var idle = new GameObject("C");
        // With raycastTarget off, pressing this object starts no tween, and its scale is checked
        // as still 1 at the end.
        idle.AddComponent<Image>().raycastTarget = false;
        idle.AddComponent<ButtonClickEffect>().OnPointerDown(new PointerEventData());
        Wait(0.1f);
        effect.OnPointerDown(new PointerEventData());
        Wait(0.13f);
        // At 0.13 s after the press the button has shrunk to between 0.95 and 0.96.
        Assert.InRange(button.transform.localScale.x, 0.95f, 0.96f);
        Wait(0.12f);
        // This press falls while the effect is still running and is ignored; by 0.3 s later the
        // tween has removed itself and the scale is back to 1 within three decimals.
        effect.OnPointerDown(new PointerEventData());
        Wait(0.3f);
        Assert.Null(button.GetComponent<iTween>());
        Assert.Equal(1f, button.transform.localScale.x, 3);
        Assert.Null(idle.GetComponent<iTween>());
        Assert.Equal(1f, idle.transform.localScale.x);

        // As the numbers show, the fill runs from 1 to 0.25 over 0.5 s: halfway through, at 0.25
        // s, it is 1 - 0.75 × 0.5 = 0.625, and by 0.55 s it has reached 0.25.
        effect.StartCoroutine(effect.FillEffect(1, 0.25f, 0.5f, 0, iTween.EaseType.linear));
        Wait(0.25f);
        Assert.Equal(0.625f, button.GetComponent<Image>().fillAmount, 1);
        Wait(0.3f);
        Assert.Equal(0.25f, button.GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void CurveMoverGoesHalfwayInOneSecondAndStopsPastTheEnd()
    {
        var go = new GameObject("Mover");
        go.transform.position = new Vector3(1, 2, 3);
        Test mover = go.AddComponent<Test>();
        mover.mf_speedValue = 0.5f;
        AnimationCurve flat = AnimationCurve.Linear(0, 0, 1, 0);
        // Reflection is used because the field is private, and the name has to match it exactly; x
        // gets a constant curve of 3 while y and z get flat curves.
        typeof(Test).GetField("mAnimationCurves", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(mover, new[] { AnimationCurve.Constant(0, 1, 3), flat, flat });
        Wait(1);
        Vector3 p = go.transform.position;
        // At speed 0.5, after 1 s each axis has moved 5 from (1, 2, 3), and x has the constant
        // curve's 3 on top, giving (9, 7, 8).
        Assert.Equal(1 + 5 + 3, p.x, 0);
        Assert.Equal(2 + 5, p.y, 0);
        Assert.Equal(3 + 5, p.z, 0);
        Wait(1.5f);
        Assert.True(mover.mfTime > 1);
        p = go.transform.position;
        // By 2.5 s the mover has passed its end with x at 1 + 10 + 3 and z at 3 + 10, and half a
        // second later it has not moved.
        Assert.Equal(14f, p.x, 0);
        Assert.Equal(13f, p.z, 0);
        Wait(0.5f);
        Assert.Equal(p, go.transform.position);
    }

    [Fact]
    public void TypeCastingReadsDigits()
    {
        Assert.Equal(7, TypeCasting.CharToInt('7'));
        // Digits are indexed from the left, starting at 0, so index 1 of 305 is '0'; index 3 lies
        // past its three digits and throws.
        Assert.Equal('0', TypeCasting.IntToChar(305, 1));
        Assert.Throws<IndexOutOfRangeException>(() => TypeCasting.IntToChar(305, 3));
    }
}
