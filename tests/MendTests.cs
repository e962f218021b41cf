/*
 * Checks player survival and death, lava particle motion, an on-screen label that tracks the
 * player, and the folder button, each in its own small scene. State is read back after fixed frame
 * counts or from captured console output.
 */
using UnityEngine;
using Xunit;

public class MendTests
{
	[Fact]
	public void PlayerSurvivesSmallerHitsAndDiesAtTheLast()
	{
		var play = new Play("E", "#");
		play.Run(2);
		Player player = play.Player;
		// Two damage is survived; one more, three in all, replaces the player with a new one.
		player.SendMessage("ReceiveDamage", new Damage(2, DamageType.Physical));
		play.Run(2);
		Assert.Same(player, play.Player);
		player.SendMessage("ReceiveDamage", new Damage(1, DamageType.Physical));
		play.Run(2);
		Assert.NotSame(player, play.Player);
		Assert.NotNull(play.Player);
	}

	[Fact]
	public void TurbulenceStirsParticlesByItsAmplitude()
	{
		var play = new Play("~");
		var particles = play.Map.GetTile(0, 1).GetComponent<ParticleSystem>();
		// The lava tile at (0, 1) has ten particles after 51 frames; the speed range and the moved
		// position show the particles being stirred.
		play.Run(51);
		var read = new ParticleSystem.Particle[particles.particleCount];
		particles.GetParticles(read);
		Assert.Equal(10, read.Length);
		Assert.InRange(read[0].velocity.magnitude, 0.5f, 5);
		Assert.NotEqual(new Vector3(0, 1, 0), read[0].position);
		play.Run(302);
		Assert.Equal(50, particles.particleCount);
	}

	[Fact]
	public void LabelFollowsPlayerOnScreen()
	{
		var play = new Play("E   ", "####");
		play.Run(2);
		Transform label = play.Player.transform.Find("Label");
		play.Hold(20, KeyCode.RightArrow);
		// The label is compared with the player's position converted to screen space, to one
		// decimal place.
		Vector3 screen = Camera.main.WorldToScreenPoint(play.At);
		Assert.Equal(screen.x, label.position.x, 1);
		Assert.Equal(screen.y, label.position.y, 1);
	}

	[Fact]
	public void OpenFolderAsksForTheLevelsFolder()
	{
		var play = new Play();
		// The button's console output has to contain the scene's own temporary folder path.
		Assert.Contains(play.Folder, Play.Log(() => play.Button("OpenFolder")));
	}
}
