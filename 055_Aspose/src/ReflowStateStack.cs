/*
 * Keeps a stack of states 0 to 2 in one int, two bits per entry. Each entry is stored as state +
 * 1, so an all-zero slot marks the bottom and a value of zero means the stack is empty. Push
 * shifts left and adds the new entry; Pop reads the low two bits and shifts right.
 */
using System;

internal sealed class ReflowStateStack
{
    private int packedStates;

    public ReflowStateStack()
    {
    }

    internal void Push(int reflowState)
    {
        if (this.packedStates >> 31 != 0)
        {
            throw new System.InvalidOperationException("The stack is full.");
        }
        
        // Only the low two bits count: state 2 is stored as 3, while 3 becomes 4 and is rejected.
        reflowState = (reflowState & 3) + 1;
        if (reflowState > 3)
        {
            throw new System.ArgumentOutOfRangeException("reflowState");
        }
        
        this.packedStates <<= 2;
        this.packedStates |= reflowState;
    }

    internal int Pop()
    {
        if (this.packedStates == 0)
        {
            throw new System.InvalidOperationException("The stack is empty.");
        }
        
        int state = this.GetState(0);
        // The unsigned shift keeps a set sign bit from refilling the top with ones.
        this.packedStates = (int)((uint)this.packedStates >> 2);
        return state;
    }

    internal bool TopIsTwo()
    {
        return this.GetState(0) == 2;
    }

    internal bool TopIsOne()
    {
        return this.GetState(0) == 1;
    }

    /// <summary>
    /// Compares raw slots with 2, so the result is true only when every entry is state 1 and the
    /// stack is not empty. Pushing 1 twice gives binary 1010, which passes.
    /// </summary>
    internal bool AllTwo()
    {
        for (int remaining = this.packedStates; remaining != 0; remaining = (int)((uint)remaining >> 2))
        {
            if (2 != (remaining & 3))
            {
                return false;
            }
        }

        return 0 != this.packedStates;
    }

    private bool HasMultipleStates()
    {
        return this.GetCount() > 1;
    }

    private int GetState(int depth)
    {
        return (this.packedStates >> depth * 2 & 3) - 1;
    }

    private int GetCount()
    {
        int count;
        for (count = 0; count < 32; count++)
        {
            int remaining = this.packedStates >> count * 2;
            if (remaining == 0)
            {
                break;
            }
        }
        
        return count;
    }
}
