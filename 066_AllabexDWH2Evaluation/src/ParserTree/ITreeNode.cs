/*
 * Defines a node's settable value and value type, plus a read-only aggregate flag.
 */
using System;

namespace Allabex.DWH2.Evaluation.ParserTree
{
  interface ITreeNode
  {
    Type ValueType { get; set; }
    object Value { get; set; }
    bool IsInAggregate { get; } 
  }
}
