/*
 * A pooled ability that carries only an AbilityTag and an active flag. Create takes an instance
 * from Pool<Ability> and stamps the tag on it. EndAbility clears the flag, and OnDispose sets it
 * back to true before handing the instance to Dispose.
 */
namespace ETModel
{
    /// <summary>
    /// 技能基类
    /// </summary>
    public class Ability : Pool<Ability>, IAbility
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        protected bool m_IsActive;

        /// <summary>
        /// 是否已完成
        /// </summary>
        public bool IsActive => m_IsActive;

        /// <summary>
        /// 技能标签
        /// </summary>
        public AbilityTag AbilityTag => m_Tag;

        private AbilityTag m_Tag;

        public Ability() : base()
        {
            m_IsActive = true;
        }

        public void OnDispose()
        {
            m_IsActive = true;
            Dispose();
        }

        public virtual void EndAbility()
        {
            m_IsActive = false;
        }

        public static Ability Create(AbilityTag tag)
        {
            Ability ability = Pool<Ability>.Take(true);
            ability.m_Tag = tag;
            return ability;
        }
    }
}
