/*
 * Represents a variable in the parse tree, holding its evaluation argument. Inside an aggregate,
 * Calculate takes the value from GetNextElement. It fails only when the value is null in a server
 * expression. Translate quotes the token when UsedAsString is set, and otherwise emits it raw.
 */
using System;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Schema.Types.DataBase;
using Allabex.DWH2.Evaluation.Calculation;

namespace Allabex.DWH2.Evaluation.ParserTree
{
  public class VariableNode : ParseNode, IArgumentNode
  {
    internal VariableNode(string token, IEvalArgument variable, LexemeType lexemeClass, int position) : base(token, lexemeClass, position) 
    {
      this.Argument = variable;
    }

    #region Implementation IArgumentNode
    public IEvalArgument Argument { get; private set; }
    public bool Translated { get; set; }

    public bool NeedValue() 
    {
      return true;
    }

    #endregion

    public override void Compile(){}
    protected override bool Calculate() 
    {
      if (IsInAggregate)
      {
        Value = GetNextElement();
      }
      if (Value == null && Tree.IsServerExpression)
      {
        return false;
      }
      return true; 
    }
    
    public bool UsedAsString;
    public override string Translate()
    {
      if(UsedAsString)
        return "'" + Token + "'";
      
      // DateTime arguments are the exception and go through EvalConverter instead of emitting the
      // raw token.
      if(this.Argument.Type.DbType != DbTypes.DateTime)
        return Token;
      return EvalConverter.SqlDatetimeToInt(Token);
    }
  }
}
