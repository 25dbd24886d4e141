/*
 * Contract for objects whose hit points can be read and set.
 */
namespace Controllers.World.Base
{
    public interface IDamageable
    {
        void SetHp(float newHp);
        float GetMaxHp();
        float GetHp();
        bool NeedShowDamage();
    }
}
