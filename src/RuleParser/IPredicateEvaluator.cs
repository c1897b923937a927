/*
 * Disposable evaluator that takes a whole list of rule predicates in one call.
 */
namespace CALBETO.Visual.Components.Util.RuleParser
{
	using System;
	using System.Collections.Generic;
	
	public interface IPredicateEvaluator : IDisposable
	{
		void Evaluate( List<RulePredicate> predicates );
	}
}
