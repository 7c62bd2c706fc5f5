/*
 * Enumerates the lexeme kinds, from literals, attributes and operators to CASE, SELECT, WHERE and
 * parenthesis tokens.
 */
namespace Allabex.DWH2.Evaluation
{
  enum LexemeType
  {
    STRING, NUMBER, ATTRIBUTE, CONSTANT_ATTRIBUTE, BOOLEAN_CONST, OPERATOR, COMMA, RANGE_SEPARATOR,
    VARIABLE_DEFINITION, SEMICOLON, CASE, WHEN, THEN, ELSE, END, SELECT, WHERE, FUNCTION, 
    OPEN_PARENTHESIS, CLOSING_PARENTHESIS, VARIABLE, EXPRESSION
  }
}
