/*
 * Base for skill impact effects. DoArray and DoTarget are the public entry points: each runs the
 * Execute or ExecuteArray path and returns its result, and on a battlefield where IsLogic is false
 * it also starts the D_ prefixed path as a detached coroutine. Subclasses override Execute for
 * work on one target or ExecuteArray for work on the whole set; the default ExecuteArray feeds
 * each target id through Execute. DoSub holds a reference on the release id while the detached
 * task runs, so the release entry stays retained until that task finishes.
 */
using System;
using ETModel;
namespace ETHotfix
{
    public abstract class AImpactEffect
    {
        /// <summary>
        /// Both flags default to false; AreaTargetsImpact overrides ResetTargets and
        /// AddInvokCountImpact overrides OnlyArray to true as markers.
        /// </summary>
        public virtual bool ResetTargets => false;

        public virtual bool OnlyArray => false;

        /// <summary>
        /// A null targets array is passed on to both paths, and each default path treats it as
        /// nothing to do and reports true.
        /// </summary>
        public async ETModel.ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, ETModel.LongArray targets = null)
        {
            if (battleField == null)
                return false;

            if (!battleField.IsLogic)
            {
                // The detached path is not awaited, so its result is ignored and it may still be
                // running after the real path has returned.
                DoSub(battleField, D_ExecuteArray(battleField, releaseID, targets), releaseID).Coroutine();
            }
            return await ExecuteArray(battleField, releaseID, targets);
        }
        public async ETModel.ETTask<bool> DoTarget(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField == null)
                return false;

            if (!battleField.IsLogic)
            {
                DoSub(battleField, D_Execute(battleField, releaseID, target), releaseID).Coroutine();
            }
            return await Execute(battleField, releaseID, target);
        }

        protected async ETModel.ETTask DoSub(BaseBattleField battleField, ETModel.ETTask<bool> task, long releaseID)
        {
            // The reference is retained before the await and released after it, so the release
            // entry for releaseID stays alive for the whole detached run; the release uses ?. in
            // case SkillRelease is gone by the time the task ends.
            battleField.SkillRelease.RefRetain(releaseID);
            await task;
            battleField.SkillRelease?.RefRelease(releaseID);
        }

        #region doImpact

        protected virtual async ETModel.ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, ETModel.LongArray targets)
        {
            if (targets == null)
                return true;

            // The loop stops at the first target whose Execute returns false, so later targets are
            // skipped; each id is resolved through GetUnit and passed on as is, and the overrides
            // here check for a null target.
            for (int i = 0; i < targets.Length; i++)
            {
                if (!await Execute(battleField, releaseID, battleField.GetUnit(targets[i])))
                    return false;
            }
            return true;
        }
        protected virtual async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            await ETModel.ETTask.CompletedTask;
            return true;
        }

        #endregion

        #region dummyImpact

        /// <summary>
        /// Mirrors ExecuteArray but routes each target through D_Execute; by default both do
        /// nothing and report true.
        /// </summary>
        protected virtual async ETModel.ETTask<bool> D_ExecuteArray(BaseBattleField battleField, long releaseID, ETModel.LongArray targets)
        {
            if (targets == null)
                return true;

            for (int i = 0; i < targets.Length; i++)
            {
                if (!await D_Execute(battleField, releaseID, battleField.GetUnit(targets[i])))
                    return false;
            }
            return true;
        }
        protected virtual async ETModel.ETTask<bool> D_Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            await ETModel.ETTask.CompletedTask;
            return true;
        }

        #endregion

        /// <summary>
        /// Like ExecuteArray, but after the loop it also runs Execute once on the castle of a
        /// castle-targeting unit, unless one of the targets is itself a castle. Example: for
        /// targets [A, B] where B.IsCastleTarget with castle C, it runs A, B, then C; for [A, C,
        /// B], where C is the castle, it runs only those three. When several targets point to
        /// castles, only the last one seen is kept.
        /// </summary>
        protected async ETModel.ETTask<bool> ExecuteArrayWithCastle(BaseBattleField battleField, long releaseID, ETModel.LongArray targets)
        {
            if (targets == null)
                return true;

            bool includeCastle = true;
            SubUnit castle = null;
            for (int i = 0; i < targets.Length; i++)
            {
                SubUnit target = battleField.GetUnit(targets[i]);
                if (target != null)
                {
                    if (target.IsCastle)
                        includeCastle = false;
                    else if (target.IsCastleTarget)
                        castle = target.Castle;
                }
                if (!await Execute(battleField, releaseID, target))
                    return false;
            }
            if (castle != null && includeCastle)
            {
                if (!await Execute(battleField, releaseID, castle))
                    return false;
            }
            return true;
        }
    }
}
