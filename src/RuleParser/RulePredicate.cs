using System.Collections.Generic;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    /// <summary>
    /// Klasse zur Verwaltung und Auswertung eines einzelnen Prädikats
    /// </summary>
    public class RulePredicate
    {
        #region Types
        /// <summary>
        /// Mögliche Typen von Vergleich-Operatoren
        /// </summary>
        public enum ComparisonOperatorType
        {
            Undefined,
            Equal,
            NotEqual,
            Less,
            LessEqual,
            Greater,
            GreaterEqual
        }

        /// <summary>
        /// Mögliche Typen von mathematischen Operatoren
        /// </summary>
        public enum MathOperatorType
        {
            Undefined,
            Multiply,
            Divide,
            Plus,
            Minus
        }
        #endregion

        #region Properties
        /// <summary>
        /// Typ des Prädikats
        /// </summary>
        public RuleObjectType PredicateType { get; private set; }

        /// <summary>
        /// ID des Prädikats
        /// </summary>
        public uint PredicateID { get; private set; }

        /// <summary>
        /// Typ der Objekte, die das Resultat der Prädikatauswertung darstellen.
        /// </summary>
        public RuleObjectType ResultObjectType { get; private set; }
            
        /// <summary>
        /// linker Vergleichsoperand
        /// </summary>
        public RulePredicateOperand LeftOperand { get; set; }

        /// <summary>
        /// Typ des Vergleich-Operators
        /// </summary>
        public ComparisonOperatorType ComparisonOperator { get; private set; }

        /// <summary>
        /// rechter Vergleichsoperand
        /// </summary>
        public RulePredicateOperand RightOperand { get; set; }

        /// <summary>
        /// Referenz auf einen Einheiten-Umrechner, der bei Vergleichen von
        /// unterschiedlichen Einheiten verwendet wird.
        /// </summary>
        public IUnitConverter UnitConverter { get; set; }

        /// <summary>
        /// Liste von Prädikaten, für die dieses Prädikat hinreichend ist
        /// </summary>
        public List<RulePredicate> SufficientFor { get; set; }

        /// <summary>
        /// Liste von Prädikaten, die dieses Prädikat als hinreichend betrachten
        /// </summary>
        public List<RulePredicate> NecessaryFor { get; set; }

        /// <summary>
        /// Menge von Objekten, die als Ergebnis der Auswertung infrage kommen.
        /// Dies sind u.A. Elemente, Beziehungen oder Katalogelemente
        /// </summary>
        public HashSet<IRuleObject> MatchingObjects { get; private set; }

        /// <summary>
        /// Hiermit kann man sich auslesen, ob der Prädikat auch mit den zu den Linien und Flächen verknüpfen Objekten
        /// verbunden ist, 
        /// </summary>
        public bool AllAssociations { get; private set; }

        /// <summary>
        /// Hiermit kann man sich auslesen, ob der Prädikat mit mehrere Attribute verglecht wird, und evtl. danach evaluiert werden soll.
        /// </summary>
        public bool HasSiblings { get; private set; }

        /// <summary>
        /// Referenz auf den Syntaxbaumknoten, aus dem dieses Prädikat ursprünglich
        /// abgeleitet wurde.
        /// </summary>
        internal AttrPredicateNode SourceNode { get; private set; }
        #endregion

        #region Construction
        /// <summary>
        /// Konstruktor. Initialisiert ein leeres Prädikat.
        /// </summary>
        /// <param name="sourceNode">Knoten im Syntaxbaum, von dem abgeleitet dieses Prädikat erzeugt wurde</param>
        /// <param name="resultObjectType">Typ der Objekte, die das Resultat der Prädikatauswertung darstellen werden</param>
        /// <param name="unitConverter">Referenz auf einen Einheitenumrechner</param>
        internal RulePredicate(AttrPredicateNode sourceNode, RuleObjectType resultObjectType,
            IUnitConverter unitConverter)
        {
            // Without a source node the operator stays Undefined and type and ID keep their
            // defaults, so Evaluate can then return true only through a numeric wildcard.
            SourceNode = sourceNode;
            if (sourceNode != null)
            {
                ComparisonOperator = sourceNode.ComparisonOperator;
                PredicateType = sourceNode.GetPredicateType();
                PredicateID = sourceNode.GetPredicateID();
                AllAssociations = SourceNode.AllAssociations;
                HasSiblings = SourceNode.HasSiblings;
            }
            // Always a fresh empty set, even without a source node, so callers can add to it
            // without a null check.
            MatchingObjects = new HashSet<IRuleObject>();
            ResultObjectType = resultObjectType;
            UnitConverter = unitConverter;
        }
        #endregion

        #region Evaluation
        /// <summary>
        /// Ermittelt alle bestehenden Vergleiche innerhalb des Prädikats und speichert diese in der übergebenen Liste
        /// </summary>
        /// <param name="attributeOperands">Liste der gefundenen Vergleiche</param>
        public void GetAttributeOperands(List<AttributeOperand> attributeOperands)
        {
            // Null operands are skipped, so a predicate missing one side still reports the
            // attribute operands of the other.
            if (LeftOperand != null)
            {
                LeftOperand.GetAttributeOperands(attributeOperands);
            }

            if (RightOperand != null)
            {
                RightOperand.GetAttributeOperands(attributeOperands);
            }
        }

        /// <summary>
        /// Startet die eigentliche Auswertung des Prädikats
        /// </summary>
        /// <returns>true, wenn die Auswertung erfolgreich war</returns>
        public bool Evaluate()
        {
            // Prüfen, ob ein leerer oder weniger als zwei Operanden vorhanden sind.
            if ((LeftOperand == null) || (RightOperand == null))
            {
                return false;
            }

            // Prüfen, ob der Wert des linken oder des rechten Operanden undefiniert ist. Ist das der Fall, dann wurde noch
            // kein Wert für das Attribut zugewiesen, also wird das Prädikat gegen ein beliebiges Attribut verglichen
            bool leftUndefined = !LeftOperand.ValueIsValid();
            // These four flags are read once and select one of three branches: both defined, both
            // undefined, or exactly one undefined.
            bool leftNumeric = LeftOperand.IsNumeric();
            bool rightUndefined = !RightOperand.ValueIsValid();
            bool rightNumeric = RightOperand.IsNumeric();
            // Two undefined operands never match, whatever the operator.
            if (leftUndefined && rightUndefined)
            {
                // wird derzeit nicht unterstützt, wird einfach weggelassen
                return false;
            }

            if (!leftUndefined && !rightUndefined)
            {
                // Prüfen, ob beide Operanden den gleichen Datentyp haben (Zeichenkette oder Zahl)
                if (leftNumeric && rightNumeric)
                {
                    // Zahlen-Vergleich
                    double leftValue = 0.0, rightValue = 0.0;
                    string leftUnit = null, rightUnit = null;

                    // Both sides must yield a number. The right side is not read if the left
                    // fails. Either failure leads to the wildcard check below.
                    if (!LeftOperand.GetValueAsNumber(out leftValue, out leftUnit) || 
                        !RightOperand.GetValueAsNumber(out rightValue, out rightUnit))
                    {
                        // Einer der Operanden ist undefiniert, wenn kein Wert
                        // ermittelt werden kann. Dann ist immer GetValueAsNumber
                        // false. 
                        // In diesem Fall geben wir true falls es sich um eine
                        // Wildcard handelt, d.h. auf der entgegengesetzten Seite
                        // steht eine Zahl in der Grammatik ('#' entspricht einer
                        // beliebigen Zahl, '*' steht sowohl für einen 
                        // beliebigen Wert, wie auch einer nicht vorhanden Zahl).
                        bool isWildcard = false;
                        NumberValueOperand opd;

                        // The left operand is checked first, and the right only if the left is not
                        // a wildcard NumberValueOperand. A wildcard on either side makes every
                        // operator but NotEqual true. NotEqual, or a failure without a wildcard,
                        // gives false.
                        opd = LeftOperand as NumberValueOperand;
                        if (opd != null && opd.IsWildcard)
                        {
                            isWildcard = true;
                        }
                        else
                        {
                            opd = RightOperand as NumberValueOperand;
                            if (opd != null && opd.IsWildcard)
                            {
                                isWildcard = true;
                            }
                        }

                        if (isWildcard && ComparisonOperator != ComparisonOperatorType.NotEqual)
                        {
                            return true;
                        }
                        
                        return false;
                    }

                    // Only the right value is converted, into the left unit. Example: if the
                    // converter reports a factor of 0.01 from the right unit to the left, a right
                    // value of 250 is compared as 2.5. Without a converter, or when no factor is
                    // found, the raw values are compared whatever their units.
                    if (UnitConverter != null)
                    {
                        // Bei unterschiedlichen Einheiten, Umrechnen erforderlich, sofern ein UnitConverter vorhanden ist
                        string targetUnit = leftUnit;
                        // If the left side has no unit, the target becomes the right unit, so the
                        // check below finds no difference and nothing is converted.
                        if (string.IsNullOrEmpty(targetUnit))
                        {
                            targetUnit = rightUnit;
                        }

                        if (!string.IsNullOrEmpty(rightUnit) && (rightUnit != targetUnit))
                        {
                            double conversionFactor = 0.0;
                            if (UnitConverter.GetConversionFactor(rightUnit, targetUnit, out conversionFactor))
                            {
                                rightValue *= conversionFactor;
                            }
                        }
                    }

                    // Vergleichsoperator auswerten
                    switch (ComparisonOperator)
                    {
                        // Exact double comparison with no tolerance, so a converted value that
                        // differs only by rounding compares unequal.
                        case ComparisonOperatorType.Equal:
                            return (leftValue == rightValue);

                        case ComparisonOperatorType.NotEqual:
                            return !(leftValue == rightValue);

                        case ComparisonOperatorType.Less:
                            return (leftValue < rightValue);

                        case ComparisonOperatorType.LessEqual:
                            return (leftValue <= rightValue);

                        case ComparisonOperatorType.Greater:
                            return (leftValue > rightValue);

                        case ComparisonOperatorType.GreaterEqual:
                            return (leftValue >= rightValue);

                        // Undefined ends here and never matches.
                        default:
                            return false;
                    }
                }
                else if (!leftNumeric && !rightNumeric)
                {
                    // Zeichenketten - Vergleich
                    string leftValue, rightValue;

                    // If either string cannot be read, the predicate is false for every operator,
                    // including NotEqual.
                    if (!LeftOperand.GetValueAsString(out leftValue) || 
                        !RightOperand.GetValueAsString(out rightValue))
                    {
                        return false;
                    }

                    // Prüfen, ob wir nur mit Wildcards vergleichen bzw. ob beide Werte leer sind
                    if ((leftValue.Length == 0) && 
                        (rightValue.Length == 0) && 
                        (LeftOperand as AttributeOperand != null) && 
                        (RightOperand as AttributeOperand != null))
                    {
                        // Two empty attribute values never match, not even with NotEqual. An empty
                        // attribute against a value operand is still compared.
                        return false;
                    }
                    
                    // hierher kommen wir auch im Fall, dass einer oder beide Operanden Attribute sind und keinen verbundenen
                    // Wert haben. In diesem Fall werden die Attribute auf den 'leeren' String gesetzt, der einen Vergleich ermöglicht

                    // Groß- / Kleinschreibung wird von uns nicht berücksichtigt
                    leftValue = leftValue.ToLower();
                    rightValue = rightValue.ToLower();

                    // ToLower without a culture argument uses the current culture, and so does
                    // CompareTo in the ordering cases, so results can differ between locales.
                    switch (ComparisonOperator)
                    {
                        case ComparisonOperatorType.Equal:
                        case ComparisonOperatorType.NotEqual:
                            // '*' and '?' in either operand turn an equality test into a pattern
                            // match.
                            bool hasLeftWildcard = (leftValue.IndexOfAny(new char[] { '*', '?' }) >= 0);
                            bool hasRightWildcard = (rightValue.IndexOfAny(new char[] { '*', '?' }) >= 0);
                            // Pattern against pattern is not decided and returns false for both
                            // Equal and NotEqual.
                            if (hasLeftWildcard && hasRightWildcard)
                            {
                                // Prädikate sind entweder vergleichbar bzw. evaluierbar, wenn nur einer bzw. keiner der 
                                // betrachteten Operanden gemasked wurde.
                                return false;
                            }

                            bool result = false;

                            // Vergleich zwischen konkreten Zeichenketten und einer Zeichenkette mit Wild-Cards
                            if (hasRightWildcard)
                            {
                                // The pattern is always passed second, so the arguments swap when
                                // the pattern stands on the left.
                                result = StringExtension.RecursiveMatch(leftValue, rightValue, false);
                            }
                            else if (hasLeftWildcard)
                            {
                                result = StringExtension.RecursiveMatch(rightValue, leftValue, false);
                            }
                            else
                            {
                                result = (leftValue == rightValue);
                            }

                            if (ComparisonOperator == ComparisonOperatorType.Equal)
                            {
                                return result;
                            }
                            else
                            {
                                // NotEqual is the negated match, so "wall" against "w*" gives
                                // false.
                                return !result;
                            }

                        // Ordering ignores wildcards: '*' and '?' are compared as ordinary
                        // characters.
                        case ComparisonOperatorType.Less:
                            return (leftValue.CompareTo(rightValue) < 0);

                        case ComparisonOperatorType.LessEqual:
                            return (leftValue.CompareTo(rightValue) <= 0);

                        case ComparisonOperatorType.Greater:
                            return (leftValue.CompareTo(rightValue) > 0);

                        case ComparisonOperatorType.GreaterEqual:
                            return (leftValue.CompareTo(rightValue) >= 0);
                    }
                }

                // Reached when one side is numeric and the other a string, or when a string
                // comparison has an Undefined operator.
                return false;            
            }

            // Prüfen, ob einer der beiden Operanden undefiniert ist. Ist das der Fall, dann wird das Prädikat gegen ein beliebiges Attribut verglichen.
            if (leftUndefined != rightUndefined)
            {
                // Ungleichheit wird nur bei gleichen Datentypen überprüft
                if (ComparisonOperator != ComparisonOperatorType.NotEqual)
                {
                    // With exactly one side undefined, only NotEqual can succeed.
                    return false;
                }

                // Bestimme den Typ des Wertes anhand des Operanden, der nicht undefiniert ist. Dabei wird nicht
                // berücksichtigt, ob beide Attribute besitzen.
                bool isNumericWildCard = false;
                string value;
                // The data type is taken from the defined side only.
                if (!leftUndefined)
                {
                    if (!LeftOperand.GetValueAsString(out value))
                    {
                        return false;
                    }
                    isNumericWildCard = leftNumeric;
                }
                else
                {
                    if (!RightOperand.GetValueAsString(out value))
                    {
                        return false;
                    }
                    isNumericWildCard = rightNumeric;
                }

                // Operanden hatten unterschiedliche Datentypen
                if (isNumericWildCard)
                {
                    // A numeric side must be exactly "#" and a string side exactly "*". So with
                    // NotEqual, a value-less attribute matches only the wildcard on the other
                    // side, never a concrete value.
                    if (value != "#")
                    {
                        return false;
                    }
                }
                else
                {
                    if (value != "*")
                    {
                        return false;
                    }
                }

                return true;
            }
            
            return false;
        }
        #endregion

        /// <summary>
        /// An attribute operand takes its desired data type from the opposite operand, and a
        /// MathOperand counts as numeric. Against another attribute or a null operand, the type is
        /// left unchanged.
        /// </summary>
        public void DetermineAttributeDataTypes()
        {
            bool leftIsNumeric = LeftOperand is NumberValueOperand || LeftOperand is MathOperand;
            bool leftIsString = LeftOperand is StringValueOperand;
            bool rightIsNumeric = RightOperand is NumberValueOperand || RightOperand is MathOperand;
            bool rightIsString = RightOperand is StringValueOperand;

            if (LeftOperand is AttributeOperand)
            {
                AttributeOperand attributeOperand = LeftOperand as AttributeOperand;

                if (rightIsString)
                {
                    attributeOperand.DesiredDataType = AttributeOperand.EAttributeDataType.String;
                }
                else if (rightIsNumeric)
                {
                    attributeOperand.DesiredDataType = AttributeOperand.EAttributeDataType.Numeric;
                }
            }
            if (RightOperand is AttributeOperand)
            {
                AttributeOperand attributeOperand = RightOperand as AttributeOperand;

                if (leftIsString)
                {
                    attributeOperand.DesiredDataType = AttributeOperand.EAttributeDataType.String;
                }
                else if (leftIsNumeric)
                {
                    attributeOperand.DesiredDataType = AttributeOperand.EAttributeDataType.Numeric;
                }
            }
        }
    }
}
