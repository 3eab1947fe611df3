/*
 * Sets research, artifact and card levels directly on GameManager, then checks that the first
 * hero's crit chance, crit damage, range and spell cooldown match fixed expected values.
 */
using Xunit;

public class HeroTests : GameTest
{
	[Fact]
	public void ResearchAndCardsRaiseCritRangeAndCooldownByTheirRules()
	{
		Game.Start();
		Tower hero = TowerManager.Instance.listTowers[0];
		game.resLvlCritChance = 2;
		game.artLvl6 = 1;
		game.cardCritChance1 = 3;
		Assert.Equal(14, hero.getCritChance(false));
		game.resLvlCritDamage = 2;
		Assert.Equal(System.Math.Round(hero.getDmg(false) * 2 * 1.2, 0), hero.getCritDmg(false));
		game.resLvlRange = 2;
		Assert.Equal(7.2f, hero.getRange(false), 3);
		game.resLvlSpellCd = 4;
		Assert.Equal(16f, hero.getSpellCooldownTime(false), 3);
	}
}
