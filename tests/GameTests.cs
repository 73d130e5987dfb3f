/*
 * Plays the game through a scripted engine and checks what each level does. Boot resets the
 * engine, makes fresh GameData advanced to a level, adds a GameStart object and runs one second.
 * Tests then drive input with Swipe or key presses and check the player's position, the grass
 * count, the step count and which panels are open. BuildCode swaps a different level code into the
 * current level's table row, rebuilds the floor and restores the row. Singletons such as Game and
 * Panels are shared by every test, so each test begins with Boot.
 */
using Qarth;
using SydaTia.Game;
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time over the engine's one scene.
public class GameTests
{
    static GameCtrl Game => TMonoSingleton<GameCtrl>.S;
    static UIMgr Panels => UIMgr.S;

    // Starts the game as the host does, at the given level, and waits out the board's intro.
    static void Boot(int level)
    {
        // The reset comes before the new data so that nothing from an earlier test's scene is
        // left.
        Engine.Reset();
        DataClassHandler<GameData>.data = new GameData();
        // AddLevel is called level minus one times, so Boot(1) adds none and Boot(4) adds three.
        for (int i = 1; i < level; i++)
            DataClassHandler<GameData>.data.AddLevel();
        new GameObject("GameStart").AddComponent<GameStart>();
        Engine.Run(1);
    }

    static void Swipe(float x, float y)
    {
        // The press and release fall in separate frames, and the release is offset by (x, y);
        // Swipe(200, 0) drags 200 pixels right, which moves the player toward positive x.
        Input.PressMouse(new Vector3(400, 400, 0));
        Engine.Frame();
        Input.ReleaseMouse(new Vector3(400 + x, 400 + y, 0));
        // One second of running lets the slide finish before the caller asserts.
        Engine.Run(1);
    }

    // Builds the given level code in place of the current level's, as CreatFloor builds a saved level.
    static void BuildCode(string code)
    {
        // The row is read for the current level, so CreatFloor finds the swapped code when it
        // builds that level.
        TDLevel row = TDLevelTable.GetData(DataClassHandler<GameData>.data.GetCurLevel());
        string saved = row.level;
        row.level = code;
        Game.DestroyFloor();
        // The finally puts the saved code back even when CreatFloor throws, as in the
        // malformed-group test, so later tests still build the real level.
        try
        {
            Game.CreatFloor(true);
        }
        finally
        {
            row.level = saved;
        }
        Engine.Run(1);
    }

    static void AssertAt(float x, float z)
    {
        // The last argument rounds both values to three decimal places before comparing.
        Assert.Equal(x, Game.Player.transform.position.x, 3);
        Assert.Equal(z, Game.Player.transform.position.z, 3);
    }

    [Fact]
    public void The_board_is_built_from_the_level_code()
    {
        Boot(1);
        Transform floor = Game.Floor.transform;
        // Only direct children of the floor named Box_1 are counted.
        Assert.Equal(24, Enumerable.Range(0, floor.childCount).Count(i => floor.GetChild(i).name == "Box_1"));
        Assert.Equal(5, Game.AllGrass.Count);
        AssertAt(-1.5f, 1);
        Assert.Equal(3, Game.MissionData.CurStepCount);
        // Item groups in the first row take one cell each.
        BuildCode("1#1,Door,1,Closed,0#111_1c0#1,DoorKey,0,Closed,0#1_11111");
        AssertAt(-1, 0);
        Assert.Equal(40, Game.MainCamera.fieldOfView, 3);
    }

    [Fact]
    public void A_swipe_slides_to_the_wall_cutting_grass_and_an_adjacent_wall_costs_nothing()
    {
        Boot(1);
        Swipe(200, 0);
        AssertAt(1.5f, 1);
        Assert.Equal(2, Game.AllGrass.Count);
        // One slide costs one step: three becomes two.
        Assert.Equal(2, Game.MissionData.CurStepCount);
        Swipe(0, 200);
        AssertAt(1.5f, 1);
        // Upward the wall is adjacent, so the player stays at (1.5, 1) and no step is spent.
        Assert.Equal(2, Game.MissionData.CurStepCount);
    }

    [Fact]
    public void Cutting_the_last_grass_opens_the_win_panel_after_two_seconds()
    {
        Boot(1);
        Swipe(200, 0);
        Swipe(0, -200);
        Assert.Empty(Game.AllGrass);
        // The panel is still closed one second after the last cut; the extra 1.5 seconds bring the
        // total to 2.5, past the two-second delay.
        Assert.Empty(Panels.OpenedPanels);
        Engine.Run(1.5f);
        Assert.Equal(new Enum[] { UIID.WinPanel }, Panels.OpenedPanels);
    }

    [Fact]
    public void The_last_step_with_grass_left_opens_out_of_steps_and_continue_gives_the_added_steps()
    {
        Boot(2);
        Swipe(200, 0);
        // On level 2 the first swipe spends the last step while grass is left.
        Assert.Equal(new Enum[] { UIID.OutOfStepsPanel }, Panels.OpenedPanels);
        Game.AddStepContinue();
        Assert.Equal(2, Game.MissionData.CurStepCount);
        Swipe(0, -200);
        // The swipe after continuing spends one of the two added steps.
        Assert.Equal(1, Game.MissionData.CurStepCount);
    }

    [Fact]
    public void K_builds_the_next_level()
    {
        Boot(1);
        Input.PressKey(KeyCode.K);
        Engine.Run(1);
        Assert.Equal(2, Game.MissionData.CurLevel);
        Assert.Equal(1, Game.MissionData.CurStepCount);
        Swipe(200, 0);
        Assert.Equal(3, Game.AllGrass.Count);
    }

    [Fact]
    public void A_malformed_item_group_stops_the_level_from_loading()
    {
        Boot(1);
        // The exception reaches the test through BuildCode's finally, which still restores the
        // row.
        Assert.Throws<ArgumentException>(() => BuildCode("11111_1c#1,Window,1,Open,0#01_11111"));
    }

    [Fact]
    public void The_interstitial_shows_every_interval_games_of_a_chapter_and_never_in_no_ads_mode()
    {
        Boot(1);
        // The shown count is read first so only this test's shows are counted; four calls add two.
        int shown = AdDisplayer.Shown.Count;
        for (int i = 0; i < 4; i++)
            PlayInterVideo.S.PlayAdInter();
        Assert.Equal(shown + 2, AdDisplayer.Shown.Count);
        // The flag is cleared in finally so later tests do not run in no-ads mode.
        TSingleton<AdsMgr>.S.isNoAdsMode = true;
        try
        {
            for (int i = 0; i < 4; i++)
                PlayInterVideo.S.PlayAdInter();
            Assert.Equal(shown + 2, AdDisplayer.Shown.Count);
        }
        finally
        {
            TSingleton<AdsMgr>.S.isNoAdsMode = false;
        }
    }

    [Fact]
    public void A_spike_fails_the_level_and_the_level_can_be_built_again()
    {
        Boot(3);
        Swipe(0, -200);
        Assert.Equal(new Enum[] { UIID.FailedPanel }, Panels.OpenedPanels);
        // After failing, Floor is null, so CreatFloor(true) builds the level again.
        Assert.Null(Game.Floor);
        Game.CreatFloor(true);
        Engine.Run(1);
        Swipe(200, 0);
        Assert.Equal(2, Game.AllGrass.Count);
    }

    [Fact]
    public void A_key_opens_its_door_the_swipe_ends_before_the_wall_behind_it_and_the_door_stays_open()
    {
        Boot(4);
        Swipe(200, 0);
        AssertAt(2, 0.5f);
        // The collider stretches over the whole move, up to the wall's face.
        Assert.Equal(4.5f, Game.PlayerCol.transform.parent.localScale.z, 3);
        Assert.Equal(5, Game.AllGrass.Count);
        Swipe(-200, 0);
        AssertAt(-2, 0.5f);
        // A key behind a wall is not reached.
        BuildCode("11111111_1c01#1,DoorKey,0,Closed,0##1,Door,1,Closed,0#01_10000001_11111111");
        Swipe(200, 0);
        AssertAt(-1.5f, 0.5f);
    }

    [Fact]
    public void An_open_laser_fails_the_level_and_its_switch_turns_it_off()
    {
        Boot(5);
        Swipe(200, 0);
        Assert.Equal(new Enum[] { UIID.FailedPanel }, Panels.OpenedPanels);
        Game.CreatFloor(true);
        Engine.Run(1);
        Swipe(0, -200);
        Swipe(0, 200);
        Swipe(200, 0);
        AssertAt(1.5f, 0.5f);
        // Only one panel is open after the run through the switched-off laser.
        Assert.Single(Panels.OpenedPanels);
    }

    [Fact]
    public void A_bounce_pad_throws_the_player_onto_its_target_and_gives_input_back()
    {
        Boot(6);
        Swipe(200, 0);
        // One swipe right ends at (-1.5, -0.5), and the next swipe moves the player again.
        AssertAt(-1.5f, -0.5f);
        Assert.Equal(4, Game.AllGrass.Count);
        Swipe(200, 0);
        AssertAt(1.5f, -0.5f);
    }
}
