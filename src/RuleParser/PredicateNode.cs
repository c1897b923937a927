/*
 * Represents one object-type predicate in a parsed rule tree. It renders its type keyword followed
 * by its children's formulas, and it collects the objects that satisfy it. Collection first lets
 * every non-bracket child add objects to the shared set. It then replaces the context wrappers in
 * that set with the objects they wrap. With AllAssociations set, a wrapped object is kept only
 * when the number of its wrappers equals the wrapper's ContextLimit.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    internal class PredicateNode : RuleNode
    {
        public PredicateNode(RuleNode parent,RuleObjectType type) : base(parent)
        {
            Type = type;
            AllAssociations = false;
            // IDs come from a static counter shared by all instances and starting at 1, so each
            // new node gets the next number.
            ID = _idCounter;
            _idCounter++;
        }

        public override string GetFormula(bool internalFormat)
        {
            StringBuilder sb = new StringBuilder();
            switch(Type)
            {
                case RuleObjectType.QTI: sb.Append("QTI"); break;
                case RuleObjectType.FitItem: sb.Append("FitItem"); break;
                case RuleObjectType.FitItem_QTI: sb.Append("FitItem_QTI"); break;
                case RuleObjectType.Object: sb.Append("Object");break;
                case RuleObjectType.BoQ: sb.Append("BoQ"); break;
                case RuleObjectType.QTO: sb.Append("QTO"); break;
                case RuleObjectType.WorkItem: sb.Append("WorkItem"); break;
                case RuleObjectType.WorkItem_QTI: sb.Append("WorkItem_QTI"); break;
                case RuleObjectType.Activity: sb.Append("Activity"); break;
                case RuleObjectType.CostElm: sb.Append("CostElm"); break;
                case RuleObjectType.QTODetail: sb.Append("QTODetail"); break;
                case RuleObjectType.CostElmQTO: sb.Append("CostElmQTO"); break;
            }
            for (int i = 0; i < Children.Count; i++)
                sb.Append(Children[i].GetFormula(internalFormat));

            return sb.ToString();
        }

        public override void GetObjects(HashSet<IRuleObject> objects)
        {
            foreach(RuleNode node in Children)
            {
                // Bracket children add no objects; every other child adds its objects to the same
                // set.
                if (node is BracketNode) continue;
                node.GetObjects(objects);
            }

            List<ContextRuleObject> contextRuleObjects = new List<ContextRuleObject>();
            Dictionary<IRuleObject, uint> assocCount = new Dictionary<IRuleObject, uint>();
            ContextRuleObject ctxRuleObject;

            // Counts the context wrappers per wrapped object; for example, two wrappers around
            // object A give A a count of 2.
            foreach(IRuleObject ruleObject in objects.Where((IRuleObject ruleObject) => { return ruleObject is ContextRuleObject; }))
            {
                ctxRuleObject = ruleObject as ContextRuleObject;
                contextRuleObjects.Add(ctxRuleObject);

                uint count;
                if(!assocCount.TryGetValue(ctxRuleObject.RuleObject, out count))
                    count = 0;

                count++;
                assocCount[ctxRuleObject.RuleObject] = count;
            }

            // The wrappers are removed before the wrapped objects are added, so the set ends up
            // holding what they wrap instead of the wrappers.
            objects.RemoveWhere((IRuleObject ruleObject) => { return ruleObject is ContextRuleObject; });

            foreach(ContextRuleObject ruleObject in contextRuleObjects)
            {
                if(AllAssociations)
                {
                    // For example, ContextLimit 3 with two wrappers for A drops A, while three
                    // wrappers keep it; adding A repeatedly is harmless because objects is a set.
                    if (ruleObject.ContextLimit == assocCount[ruleObject.RuleObject])
                        objects.Add(ruleObject.RuleObject);
                }
                else
                {
                    objects.Add(ruleObject.RuleObject);
                }
            }
        }

        public override void Accept(ISyntaxTreeVisitor visitor)
        {
            visitor.Visit(this);
        }

        public RuleObjectType Type { get; private set; }
        public uint ID { get; private set; }
        public bool AllAssociations { get; set; }

        private static uint _idCounter = 1;
    }
}
