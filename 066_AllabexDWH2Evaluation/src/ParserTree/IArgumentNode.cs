/*
 * Extends the tree node contract with an evaluation argument, a settable translated flag and a
 * value-need check.
 */
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;

namespace Allabex.DWH2.Evaluation.ParserTree
{
  interface IArgumentNode : ITreeNode
  {
    IEvalArgument Argument { get; }
    bool Translated { get; set; }

    bool NeedValue();
  }
}
