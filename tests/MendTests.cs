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
		player.SendMessage("ReceiveDamage", new Damage(2, DamageType.Physical));
		play.Run(2);
		Assert.Same(player, play.Player);
		player.SendMessage("ReceiveDamage", new Damage(1, DamageType.Physical));
		play.Run(2);
		Assert.NotSame(player, play.Player);
		Assert.NotNull(play.Player);
	}

	[Fact]
	public void TurbulencePushesParticlesUp()
	{
		var play = new Play("~");
		var particles = play.Map.GetTile(0, 1).GetComponent<ParticleSystem>();
		particles.Emit(2);
		play.Run(2);
		var read = new ParticleSystem.Particle[2];
		particles.GetParticles(read);
		Assert.Equal(200, read[1].velocity.y);
	}

	[Fact]
	public void LabelFollowsPlayerOnScreen()
	{
		var play = new Play("E   ", "####");
		play.Run(2);
		var label = new GameObject("Label", typeof(RectTransform)).AddComponent<UIFollow>();
		label.Target = play.Player.gameObject;
		play.Hold(20, KeyCode.RightArrow);
		Vector3 screen = Camera.main.WorldToScreenPoint(play.At);
		Assert.Equal(screen.x, label.transform.position.x, 1);
		Assert.Equal(screen.y, label.transform.position.y, 1);
	}

	[Fact]
	public void OpenFolderAsksForTheLevelsFolder()
	{
		var play = new Play();
		Assert.Contains(play.Folder, Play.Log(() => play.Button("OpenFolder")));
	}
}
