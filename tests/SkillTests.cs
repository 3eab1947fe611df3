/*
 * Uses the five power skills against first-wave enemies and checks damage, kills, cooldowns,
 * freezing, auras and crits. EnemiesInArea starts a fresh game and waits three seconds, so at
 * least one enemy is inside the play area. Each test sets its skill's research level to 1 before
 * clicking the skill.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests : GameTest
{
	static System.Collections.Generic.List<Enemy> enemies { get { return EnemyManager.Instance.listCurrEnemies; } }

	/// <summary>
	/// Calls Game.Start itself, so a test using it must not start the game again.
	/// </summary>
	static Enemy[] EnemiesInArea()
	{
		Game.Start();
		Game.Run("wait 3");
		Enemy[] inArea = enemies.Where(e => e.isInGameArea).ToArray();
		Assert.NotEmpty(inArea);
		return inArea;
	}

	[Fact]
	public void RainOfFireKillsEnemiesInTheAreaThenCoolsDown()
	{
		Enemy[] inArea = EnemiesInArea();
		game.resLvlSkill1 = 1;
		Game.Run("click UIManager.useSkill1");
		Assert.All(inArea, e => Assert.True(e.currHp <= 0));
		Assert.Equal(inArea.Length, game.statEnemiesKilled);
		Assert.Equal(1, game.statPowerSpellsUsed);
		// Rain of fire kills every enemy in the area, each counted once, and starts a 180 second
		// cooldown.
		Assert.Equal(180f, game.skillCooldown1);
		Assert.False(UIManager.Instance.skillButton1.enabled);
		Game.Run("wait 3");
		Assert.Equal(0f, game.skillActive1);
		Assert.True(game.skillCooldown1 < 180f);
	}

	[Fact]
	public void DeathAwaitsTakesAShareOfHpAndHalfAsMuchFromBosses()
	{
		Enemy[] inArea = EnemiesInArea();
		Assert.True(inArea.Length >= 2);
		game.resLvlSkill3 = 1;
		// At 100 hp each, Death Awaits takes 10 from a normal enemy and 5 from a boss.
		inArea[0].currHp = 100;
		inArea[1].currHp = 100;
		inArea[1].isBoss = true;
		Game.Run("click UIManager.useSkill3");
		Assert.Equal(90, inArea[0].currHp);
		Assert.Equal(95, inArea[1].currHp);
		Assert.Equal(240f, game.skillCooldown3);
	}

	[Fact]
	public void FreezeHoldsEnemiesInTheAreaForItsDuration()
	{
		Enemy frozen = EnemiesInArea()[0];
		game.resLvlSkill5 = 1;
		Game.Run("click UIManager.useSkill5");
		Assert.True(frozen.isFrozen);
		Vector3 at = frozen.transform.position;
		// The enemy is still held at 2.5 seconds and moves again by 3.5.
		Game.Run("wait 2.5");
		Assert.Equal(at, frozen.transform.position);
		Game.Run("wait 1");
		Assert.False(frozen.isFrozen);
		Assert.NotEqual(at, frozen.transform.position);
	}

	[Fact]
	public void AurasRaiseHeroDamageAndSpeedWhileActive()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		Tower hero = TowerManager.Instance.listTowers[0];
		game.resLvlSkill2 = 1;
		game.resLvlSkill4 = 1;
		Game.Run("click UIManager.useSkill2");
		// With true, the getters give the value without auras. The damage aura doubles dps and the
		// speed aura scales attack speed by 0.7, and both are gone after 16 seconds.
		Assert.Equal(hero.getDps(true, false, false) * 2, hero.getDps(false, false, false), 0);
		Game.Run("click UIManager.useSkill4");
		Assert.Equal(hero.getAttSpeed(true) * 0.7f, hero.getAttSpeed(false), 3);
		Game.Run("wait 16");
		Assert.Equal(hero.getDps(true, false, false), hero.getDps(false, false, false));
		Assert.Equal(hero.getAttSpeed(true), hero.getAttSpeed(false));
	}

	[Theory]
	[InlineData(100, true)]
	[InlineData(-20, false)]
	public void HeroHitsCritOnlyWithinItsCritChance(int research, bool crits)
	{
		Game.Start();
		Game.Run(Game.firstHero);
		// Crit research 100 makes every hit a crit and -20 makes none. The two cases are told
		// apart by which sound clip the audio source played.
		game.resLvlCritChance = research;
		Game.Run("wait 6");
		System.Collections.Generic.List<AudioClip> played = SoundManager.Instance.audioSource.played;
		Assert.Equal(crits, played.Contains(SoundManager.Instance.clipCrit));
		Assert.Equal(!crits, played.Contains(SoundManager.Instance.clipHit));
		Assert.Equal(crits, game.statCritHits > 0);
	}
}
