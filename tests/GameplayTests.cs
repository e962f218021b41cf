/*
 * Drives whole play sessions through the shared scene helper and checks combat, camera, editor and
 * effect behaviour by reading back map actors, components and UI text. Each test builds a level
 * from character rows, advances frames with Run and feeds keys with Hold, so the asserted values
 * are the state after a set number of frames. A couple of tests call component methods or build
 * objects directly, and the last one only exercises noise-sample arithmetic.
 */
using UnityEngine;
using Xunit;

public class GameplayTests
{
	[Fact]
	public void PlayerShootsTheWayItFacesAndReloads()
	{
		// Two rows put the entrance at (3, 2) and a boss at each end of the top row, x 0 and x 6;
		// the first sixty frames let the player spawn and settle.
		var play = new Play("B  E  B", "#######");
		play.Run(60);
		var gun = play.Player.GetComponent<Weapons>()._RangedWeapon;
		play.Hold(1, KeyCode.X);
		play.Run(30);
		// The first shot goes left and takes one point off the boss at x 0, which starts at 20 as
		// ActorIsDestroyedWhenDurabilityRunsOut shows.
		Assert.Equal(19, play.Map.GetActor(0, 2).CurrentDurability);
		Assert.Equal(9, play.Player.GetComponent<Inventory>().Ammo);
		Assert.Equal(4, gun.ClipAmmo);

		// One frame of RightArrow turns the player, and Space then fires the next shot at the boss
		// on the other side.
		play.Hold(1, KeyCode.RightArrow);
		play.Hold(1, KeyCode.Space);
		play.Run(30);
		Assert.Equal(19, play.Map.GetActor(6, 2).CurrentDurability);
		play.Hold(1, KeyCode.R);
		play.Run(60);
		Assert.Equal(5, gun.ClipAmmo);
	}

	[Fact]
	public void MeleeAttacksFromItsFirstClip()
	{
		var play = new Play("B  E", "####");
		play.Run(60);
		var gun = play.Player.GetComponent<Weapons>()._RangedWeapon;
		// The melee component sits on the gun's object, with a one-shot clip and the gun's
		// projectile as its attack; the single frame before Trigger lets it start before firing.
		var melee = gun.gameObject.AddComponent<Melee>();
		melee._ClipSize = 1;
		melee._PrimaryAttack = gun._Projectile;
		play.Run(1);
		melee.Trigger();
		play.Run(30);
		Assert.Equal(19, play.Map.GetActor(0, 2).CurrentDurability);
	}

	[Fact]
	public void NoAmmoShowsMessageForASecond()
	{
		var play = new Play("E", "#");
		play.Run(60);
		play.Player.GetComponent<Inventory>().Ammo = 0;
		play.Hold(1, KeyCode.X);
		// The message appears in the same frame as the key, and the unchanged clip of 5 shows no
		// shot used ammunition.
		Assert.Equal("NO AMMO", play.Scene.Message.text);
		Assert.Equal(5, play.Player.GetComponent<Weapons>()._RangedWeapon.ClipAmmo);
		play.Run(60);
		Assert.Equal("", play.Scene.Message.text);
	}

	[Fact]
	public void ProjectileFliesPastTriggerTilesHitsActorAndShakesCamera()
	{
		// The walker is at x 0, with a background tile and a ladder between it and the entrance at
		// x 3, so a hit proves the shot passes through those tiles.
		var play = new Play("wbHE", "####");
		play.Run(60);
		play.Hold(1, KeyCode.X);
		play.Run(20);
		// The casts through Vector2 drop z, so only an x or y offset of the camera counts as a
		// shake.
		Assert.NotEqual(Vector3.zero, (Vector3)(Vector2)play.Scene.Camera.transform.localPosition);
		Assert.Equal(2, play.Map.GetActor(0, 2).CurrentDurability);
	}

	[Fact]
	public void HealthbarShowsDurabilityRatio()
	{
		var play = new Play("B");
		Actor boss = play.Map.GetActor(0, 1);
		var bar = new GameObject("Bar", typeof(RectTransform));
		bar.transform.SetParent(boss.transform);
		bar.AddComponent<Healthbar>();
		// Five of the boss's 20 points leaves 15, and 15 / 20 = 0.75 is the bar's expected x
		// scale.
		boss.SendMessage("ReceiveDamage", new Damage(5, DamageType.Physical));
		play.Run(1);
		Assert.Equal(0.75f, bar.transform.localScale.x);
	}

	[Fact]
	public void HomingProjectileTurnsToTarget()
	{
		var play = new Play();
		var target = new GameObject("Target");
		target.transform.position = new Vector3(0, 10, 0);
		// The missile starts at the origin with no rotation while the target is straight above at
		// (0, 10), so a turn of 20 to 90 degrees about z shows it steering upward.
		var missile = Object.Instantiate(play.Scene.Prefabs["Missile"], Vector3.zero, Quaternion.identity);
		missile.GetComponent<ProjectileHoming>().SetTarget(target);
		play.Run(20);
		Assert.InRange(missile.transform.eulerAngles.z, 20, 90);
		Assert.True(missile.transform.position.y > 0.5f);
	}

	[Fact]
	public void TurretSeesPlayerOnTheEntranceButNotThroughBlocks()
	{
		// The entrance is at x 0 and the wall turret at x 5 on the same row, with nothing between
		// them.
		var play = new Play("E    <", "######");
		play.Run(2);
		var sight = play.Map.GetActor(5, 2).GetComponent<ShootOnSight>();
		Player player = play.Player;
		Assert.Same(player.gameObject, sight.SeekTarget());
		play.Run(200);
		// After two hundred frames the map holds a different player, so the first one has been
		// replaced.
		Assert.NotSame(player, play.Player);

		// An earth block at (3, 2) stands between turret and entrance, so the same search now
		// finds nothing.
		Object.Instantiate(play.Scene.Prefabs["Earth"], new Vector3(3, 2, 0), Quaternion.identity);
		Assert.Null(sight.SeekTarget());
	}

	[Fact]
	public void CameraFollowsPlayerInsideTheLevel()
	{
		var play = new Play("E", "#");
		play.Run(150);
		// The player stands at (0.5, 2), yet the follower is expected at (7.25, 5), not on top of
		// the player.
		Assert.Equal(7.25f, play.Scene.Follower.transform.position.x, 2);
		Assert.Equal(5, play.Scene.Follower.transform.position.y, 2);
	}

	[Fact]
	public void FreeCameraMovesOnWASDAndLayerFollowsByItsFactor()
	{
		var play = new Play();
		play.Scene.Follower.FreeCamera = true;
		play.Hold(10, KeyCode.D, KeyCode.W);
		Assert.Equal(12, play.Scene.Follower.transform.position.x, 3);
		Assert.Equal(8, play.Scene.Follower.transform.position.y, 3);
		// The background's x is asserted at half the follower's 12.
		Assert.Equal(6, play.Scene.Background.transform.position.x, 3);
	}

	[Fact]
	public void ForceAspectLetterboxesA4To3Screen()
	{
		var play = new Play();
		Screen.width = 1024;
		Screen.height = 768;
		play.Scene.Camera.gameObject.AddComponent<ForceAspect>();
		play.Run(1);
		Rect rect = play.Scene.Camera.rect;
		// 1024 by 768 is a 4:3 screen; the 1/9 of height left outside the camera rect is split
		// into 1/18 below and above, which centres the view.
		Assert.Equal(8f / 9, rect.height, 3);
		Assert.Equal(1f / 18, rect.y, 3);
	}

	[Fact]
	public void KeypadPlusHidesAndShowsTheEditor()
	{
		var play = new Play();
		// Each press needs a Run(1) afterwards before the toolbar's state is read.
		play.Hold(1, KeyCode.KeypadPlus);
		play.Run(1);
		Assert.False(play.Scene.Toolbar.activeSelf);
		Assert.False(play.Scene.Cursor.activeSelf);
		play.Hold(1, KeyCode.KeypadPlus);
		play.Run(1);
		Assert.True(play.Scene.Toolbar.activeSelf);
	}

	[Fact]
	public void CursorSnapsToTheCellUnderTheMouse()
	{
		var play = new Play();
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(5.7f, 3.2f));
		play.Run(1);
		// A mouse over (5.7, 3.2) snaps the cursor to the cell's lower-left corner, (5, 3), at z
		// 1.
		Assert.Equal(new Vector3(5, 3, 1), play.Scene.Cursor.transform.position);
	}

	[Fact]
	public void PlaceToolSkipsPaletteOutsideAndNoPrefab()
	{
		var play = new Play();
		// This first click comes before any tool is chosen; the three after Earth is chosen hit
		// cells expected to be refused as palette area or outside the level.
		play.Click(5, 5);
		play.Button("Earth");
		play.Click(5, 10);
		play.Click(29, 5);
		play.Click(5, 0);
		Assert.Null(play.Map.GetTile(5, 5));
		Assert.Null(play.Map.GetTile(5, 10));
		Assert.Null(play.Map.GetTile(29, 5));
		Assert.Null(play.Map.GetTile(5, 0));
	}

	[Fact]
	public void EffectIsGoneAfterItsLifetime()
	{
		var play = new Play();
		var effect = Object.Instantiate(play.Scene.Prefabs["_JumpFX"], Vector3.zero, Quaternion.identity);
		play.Run(45);
		// The effect still exists after 45 frames and is gone by 55; the bool test goes false once
		// a Unity object is destroyed.
		Assert.True(effect);
		play.Run(10);
		Assert.False(effect);
	}

	[Fact]
	public void NoiseSamplesCarryDerivatives()
	{
		var a = new NoiseSample { value = 2, derivative = new Vector3(1, 0, 0) };
		var b = new NoiseSample { value = 3, derivative = new Vector3(0, 1, 0) };
		Assert.Equal(new Vector3(1, 1, 0), (a + b).derivative);
		Assert.Equal(new Vector3(1, -1, 0), (a - b).derivative);
		Assert.Equal(new Vector3(-1, 0, 0), (1 - a).derivative);
		NoiseSample product = a * b;
		Assert.Equal(6, product.value);
		// The product follows the product rule: a.derivative times b.value plus b.derivative times
		// a.value is (1, 0, 0) * 3 + (0, 1, 0) * 2 = (3, 2, 0).
		Assert.Equal(new Vector3(3, 2, 0), product.derivative);
	}
}
