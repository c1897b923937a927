/*
 * Wraps a rule object together with two UInt32 values, Context and ContextLimit. Type forwards to
 * the wrapped object and falls back to Object when none is held. Dispose disposes it and clears
 * the reference, so a second Dispose does nothing and Type then reports Object.
 */
using System;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    public class ContextRuleObject : IRuleObject
    {
        public RuleObjectType Type
        {
            get { return RuleObject != null ? RuleObject.Type : RuleObjectType.Object;  }
        }

        public IRuleObject RuleObject
        {
            get;
            private set;
        }

        public UInt32 Context
        {
            get;
            private set;
        }

        public UInt32 ContextLimit
        {
            get;
            private set;
        }

        public ContextRuleObject(IRuleObject ruleObject, UInt32 context, UInt32 contextLimit)
        {
            RuleObject = ruleObject;
            Context = context;
            ContextLimit = contextLimit;
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (RuleObject != null)
            {
                RuleObject.Dispose();
                RuleObject = null;
            }
        }

        #endregion
    }
}
