/*
 * Loads a level, then checks the camera, the screen flash, the effect cache, trigger boxes and the
 * Tiled map parts through their visible state: positions, colours, renderer flags and logged
 * messages. Each test starts with Level(), then alternates moving objects, pressing or holding
 * keys and waiting with assertions. Each check therefore depends on the timing of the steps before
 * it.
 */
using System.Linq;
using Tiled2Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CameraAndMapTests : SceneTest
{
    /// <summary>
    /// Reads the main camera's position afresh on each use, so every assertion sees the latest
    /// frame.
    /// </summary>
    static Vector3 CameraAt { get { return Camera.main.transform.position; } }

    [Fact]
    public void Camera_follows_the_player_inside_the_walls_and_shakes_with_an_attack()
    {
        Level();
        Place("Player", -8);
        Input.Hold(KeyCode.D, true);
        Wait(1f);
        Input.Hold(KeyCode.D, false);
        Wait(1f);
        Assert.Equal(Find("Player").transform.position.x, CameraAt.x, 1);
        Assert.Equal(3f, CameraAt.y, 1);

        Place("Player", -19);
        Wait(1f);
        // The expected x is -20 + 5 × 1920/1080 + 0.5 ≈ -10.61, so the camera stops there instead
        // of following the player to -19; the number rests on the stub's fixed screen size.
        Assert.Equal(-20 + 5f * 1920 / 1080 + 0.5f, CameraAt.x, 2);

        Place("Player", 0);
        Wait(1f);
        // The attack on U must start a shake that moves the camera off y = 3 within 0.3 s, is
        // still running 0.4 s later and ends within a further 0.5 s, after which the height
        // settles back at 3.
        Press(KeyCode.U);
        var mc = Camera.main.GetComponent<MainCamera>();
        Assert.True(mc.IsShake);
        Assert.True(Until(() => Mathf.Abs(CameraAt.y - 3) > 0.001f, 0.3f));
        Wait(0.4f);
        Assert.True(mc.IsShake);
        Assert.True(Until(() => !mc.IsShake, 0.5f));
        Wait(0.5f);
        Assert.Equal(3f, CameraAt.y, 1);

        // A locked point overrides following: the camera sits exactly on it with z = -10, and
        // after unlocking it returns to the player at x = 0.
        mc.LockCameraPoint(new Vector2(5, 6));
        Wait(0.5f);
        Assert.Equal(new Vector3(5, 6, -10), CameraAt);
        mc.UnlockCameraPoint();
        Wait(1f);
        Assert.Equal(0f, CameraAt.x, 1);
    }

    [Fact]
    public void Flash_fades_in_five_steps_and_hides_with_its_colour_kept()
    {
        Level();
        var image = Find("FlashLight/Image").GetComponent<Image>();
        image.color = new Color(1, 0, 0, 1);
        Find("FlashLight").GetComponent<FlashLight>().OnFlashLight();
        Assert.True(image.gameObject.activeSelf);
        Assert.Equal(0f, image.color.a);
        Engine.Frame();
        // One frame after the flash starts, alpha is 204/255 (0.8); 0.2 s later the image is
        // hidden and its red colour with alpha 1 is back.
        Assert.Equal(204 / 255f, image.color.a, 3);
        Wait(0.2f);
        Assert.False(image.gameObject.activeSelf);
        Assert.Equal(new Color(1, 0, 0, 1), image.color);
    }

    [Fact]
    public void Effects_look_up_cached_prefabs_first_then_resources()
    {
        Level();
        var dan = Effects.Instance.GetEffectByName("Dan");
        // Before caching, the effect is the very object Resources gives; after LoadCacheEffect the
        // cache still answers even with Resources cleared.
        Assert.Same(Resources.Load<GameObject>("Effects/Dan"), dan);
        Effects.Instance.LoadCacheEffect("Dan");
        Resources.Clear();
        Assert.Same(dan, Effects.Instance.GetEffectByName("Dan"));
        // An unknown name falls through to Resources, which yields a blank object named after it,
        // a different object from the cached Dan.
        var blank = Effects.Instance.GetEffectByName("Tia dan");
        Assert.Equal("Tia dan", blank.name);
        Assert.NotSame(blank, Effects.Instance.GetEffectByName("Dan"));
    }

    [Fact]
    public void Triggers_call_back_only_for_their_tag_and_open_boxes()
    {
        Level();
        var sensor = new GameObject("Sensor");
        sensor.transform.position = new Vector3(-5, 1, 0);
        sensor.AddComponent<BoxCollider2D>().isTrigger = true;
        var triggers = sensor.AddComponent<Triggers>();
        int calls = 0;
        triggers.CallBack = () => calls++;
        // No tag has been set yet, so the player entering the box must give no call.
        Place("Player", -5);
        Wait(0.1f);
        Assert.Equal(0, calls);

        Place("Player", -8);
        // With the tag set to Player, Fire entering gives no call and only the player does; moving
        // the player out to -8 first lets it enter anew.
        triggers.SetEventTrigger("Player");
        Place("Fire", -5);
        Wait(0.1f);
        Assert.Equal(0, calls);
        Place("Player", -5);
        Wait(0.1f);
        Assert.Equal(1, calls);

        Place("Player", -8);
        // SetActiveBoxs(-1, false) must switch the trigger off, so a fresh entry adds no call.
        triggers.SetActiveBoxs(-1, false);
        Wait(0.1f);
        Place("Player", -5);
        Wait(0.1f);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void Tiled_parts_animate_the_tile_set_the_opacity_and_report_a_leftover_import()
    {
        Level();
        var tile = Find("Water Tile").GetComponent<MeshRenderer>();
        // Waits for the tile to switch on to line up with its blink cycle: it must still be on 0.2
        // s later, off by 0.3 s and on again 0.75 s after that.
        Until(() => tile.enabled, 1.1f);
        Wait(0.2f);
        Assert.True(tile.enabled);
        Wait(0.1f);
        Assert.False(tile.enabled);
        Wait(0.75f);
        Assert.True(tile.enabled);

        var layer = Find("Background Layer").GetComponent<MeshRenderer>();
        // The instance material has half opacity while the shared one keeps alpha 1, so the layer
        // opacity goes to a copy and other users of the material are untouched.
        Assert.Equal(0.5f, layer.material.GetColor("_Color").a);
        Assert.Equal(1f, layer.sharedMaterial.GetColor("_Color").a);

        // After 0.1 s the number of "remove this object" messages must equal the leftover-import
        // errors counted here plus five.
        int logged = Debug.Messages.Count(m => m.StartsWith("[error] ImportBehaviour based on 'Level1.tiled2unity.xml' left in scene"));
        Wait(0.1f);
        Assert.Equal(logged + 5, Debug.Messages.Count(m => m.Contains("remove this object from scene Imported Map")));
    }
}
