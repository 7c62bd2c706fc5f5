/*
 * Declares a delegate shape that takes an evaluation argument and returns a bool alongside an out
 * object.
 */
using System;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;

namespace Allabex.DWH2.Evaluation
{
  delegate bool FindDelegate(IEvalArgument arg, out Object obj);
}
