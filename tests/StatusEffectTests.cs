/*
 * Checks status effects that hero spells and Enemy.useSpell put on enemies. Each effect is read
 * through reflection from the Enemy bool field named in the test data.
 */
using Xunit;

public class StatusEffectTests
{
	[Theory]
	[InlineData(1, 122, "isStunned")]
	[InlineData(3, 311, "isFrosted")]
	[InlineData(3, 312, "isBleeding")]
	[InlineData(3, 321, "isConfused")]
	public void HeroSpellPutsItsEffectOnTheEnemyItHits(int towerType, int towerID, string effect)
	{
		Game.Start();
		TowerSubClass hero = TowerManager.Instance.listTowers[0].subClass;
		hero.towerType = towerType;
		hero.towerID = towerID;
		// A zero cooldown lets the spell fire at once. The loop then polls for the effect for up
		// to ten seconds in 0.1 second steps.
		hero.activeCooldownTime = 0;
		Game.Run(Game.firstHero);
		bool hit = false;
		for (int i = 0; i < 100 && !hit; i++)
		{
			Game.Run("wait 0.1");
			hit = EnemyManager.Instance.listCurrEnemies.Exists(e => (bool)typeof(Enemy).GetField(effect).GetValue(e));
		}
		Assert.True(hit);
	}

	[Fact]
	public void EnemyConfusedOnItsFirstStretchTurnsBackNoFurtherThanThePathStart()
	{
		Game.Start();
		Game.Run("wait 1");
		Enemy enemy = EnemyManager.Instance.listCurrEnemies.Find(e => e.isInGameArea);
		Assert.Equal(1, enemy.onPathNum);
		Tower hero = TowerManager.Instance.listTowers[2];
		hero.subClass.towerID = 321;
		enemy.useSpell(hero);
		Assert.True(enemy.isConfused);
		Game.Run("wait 1.5");
		Assert.False(enemy.isConfused);
		// Confused on path stretch 1, the enemy turns back, but its path number never drops below
		// 1.
		Assert.Equal(1, enemy.onPathNum);
	}
}
