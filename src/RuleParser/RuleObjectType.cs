/*
 * Kinds of rule objects, numbered explicitly from 1, so no member has the default value 0.
 */
namespace CALBETO.Visual.Components.Util.RuleParser
{
	using System;
	
	public enum RuleObjectType
	{
		QTI = 1,
		FitItem = 2,
		FitItem_QTI = 3,
		Object = 4,
		BoQ = 5,
		QTO = 6,
		WorkItem = 7,
		WorkItem_QTI = 8,
		Activity = 9,
		CostElm = 10,
		QTODetail = 11,
		CostElmQTO = 12
	}
}
