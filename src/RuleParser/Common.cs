/*
 * Converts rules between the internal form, wrapped as Object_Res(...), and the UI form without
 * that wrapper. Both methods run the text through one shared static SmartSetParser, and each Parse
 * replaces that parser's state before GetParsedFormula reads it.
 */
using System;
using CALBETO.Visual.Components.Util.RuleParser;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    public class Common
    {
        private static string ObjectResToken = "Object_Res(";
        private static SmartSetParser SimpleRuleParser = new SmartSetParser(null);

        public static String ConvertToUiRuleFormat(String rule)
        {
            string retVal = string.Empty;

            if (string.IsNullOrEmpty(rule))
            {
                return retVal;
            }

            //our internal representation will always be language independent!
            //not so for UI-representation
            try
            {
                // A parse failure is swallowed, and the raw rule is used as is.
                SimpleRuleParser.Parse(rule);
                rule = SimpleRuleParser.GetParsedFormula(false);
            }
            catch (Exception)
            {
            }

            // Only a wrapped rule yields text: 'Object_Res(X)' gives 'X' by skipping the token's
            // length and dropping the final ')'; anything else returns empty.
            if (rule.StartsWith(ObjectResToken) && rule.EndsWith(")"))
            {
                retVal = rule.Substring(ObjectResToken.Length, rule.Length - (ObjectResToken.Length + 1));
            }

            return retVal;

        }

        public static String ConvertToInternalRuleFormat(String uiRule)
        {
            String retVal = String.Format("Object_Res({0})", uiRule);
            
            // An empty rule returns 'Object_Res()' without parsing; parse failures, unlike in
            // ConvertToUiRuleFormat, reach the caller.
            if(string.IsNullOrEmpty(uiRule))
            {
                return retVal;
            }

            //our internal representation will always be language independent!
            //not so for UI-representation
            try
            {
                SimpleRuleParser.Parse(retVal);
                retVal = SimpleRuleParser.GetParsedFormula(true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
            return retVal;
        }
    }
}
