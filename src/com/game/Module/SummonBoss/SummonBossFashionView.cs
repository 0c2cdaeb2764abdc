namespace Com.Game.Module.SummonBoss
{
    /// <summary>
    /// The costume bosses' screen: SummonBossWeaponView for the costume bosses.
    /// </summary>
    public class SummonBossFashionView : SummonBossWeaponView
    {
        public override string url
        {
            get { return "UI/SummonBoss/SummonBossFashionView.assetbundle"; }
        }

        protected override byte BossType
        {
            get { return SummonBossMode.BossTypeFashion; }
        }
    }
}
