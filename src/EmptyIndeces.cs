/*
 * Serializable data types for the board: EmptyGridData describes empty cells in a column, and
 * RC_Struct is a row and column pair. RC_Struct can be built from a cell's "row-col" name.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class EmptyGridData
{
    public int ColumnID;
    public int LowestRowID;
    public int EmptyRowLength;
    public RC_Struct PivotIndeces; 
	public RC_Struct TLPivot;
    public List<int> EmptyLocations;
}
[System.Serializable]
public class RC_Struct
{
    public int RowNo;
    public int ColumnNo;

    public RC_Struct(int mRowNo, int mColNo)
    {
        RowNo = mRowNo;
        ColumnNo = mColNo;
    }

    /// <summary>
    /// The (-1, -1) default is what GetPivotRC_Values returns when no pivot is found.
    /// </summary>
    public RC_Struct()
    {
        RowNo = -1;
        ColumnNo = -1;
    }

    /// <summary>
    /// Uses only its argument, so any instance can call it. For example, "3-5" gives row 3 and
    /// column 5. A name without a dash or with non-numbers throws.
    /// </summary>
    public RC_Struct Parse(string Name)
    {
        string[] ObjectRC = Name.Split(new string[] { "-" }, System.StringSplitOptions.None);
        return new RC_Struct() { RowNo = int.Parse(ObjectRC[0]), ColumnNo = int.Parse(ObjectRC[1]) };
    }
   
}
