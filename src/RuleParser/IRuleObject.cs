/*
 * Disposable object used by rules that reports its own RuleObjectType.
 */
namespace CALBETO.Visual.Components.Util.RuleParser
{
	using System;
	
	public interface IRuleObject : IDisposable
	{
		RuleObjectType Type { get; }
	}
}
