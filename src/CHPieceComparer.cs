/*
 * Orders pieces by the integer value of their type enum. Null sorts before any piece, and two
 * nulls compare equal.
 */
using System;
using System.Collections.Generic;

public class CHPieceComparer: IComparer<CHPiece>{
    public int Compare(CHPiece a, CHPiece b) {
        if (a == null) {
            if (b == null) {
                return 0;
            }
            else {
                return -1;
            }
        }
        else {
            if (b == null) {
                return 1;
            }
            else {
                // Boxing to Enum lets Convert.ToInt32 read the underlying value whatever the enum
                // type is.
                Enum aValue = a.type;
                Enum bValue = b.type;
                int intA = Convert.ToInt32(aValue);
                int intB = Convert.ToInt32(bValue);
                return intA.CompareTo(intB);
            }
        }
    }
}
