/*
 * Maps 1-based codes to role strings kept in rows of 800 codes, each row saved as a string list
 * under its own key. ToRowKey and ToRowIndex split a code into a row and a position, and the other
 * methods read, fill or blank that slot and then write the row back.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    public class AreaLuckyCodeTable : AGameplayObject
    {
        public override string DataKey => "p2";

        public const int CountPerRow = 800;

        public AreaLuckyCodeTable(DDomain domain, DData db) : base(domain, db)
        {
        }

        public List<string> GetRow(int row)
        {
            return GetStringList(RadixHelper.UID(row));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string ToRowKey(int code)
        {
            // Subtracting 1 first makes codes zero-based, so codes 1 to 800 fall in row 0 and code
            // 801 starts row 1 at position 0.
            return RadixHelper.UID((code - 1) / CountPerRow);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int ToRowIndex(int code)
        {
            return (code - 1) % CountPerRow;
        }

        /// <summary>
        /// Gives null when the row or position does not exist; otherwise it returns the role and
        /// blanks the slot with an empty string instead of removing it, so later codes in the row
        /// keep their positions.
        /// </summary>
        public string Take(int code)
        {
            var rowKey         = ToRowKey(code);
            var rowDatas       = GetStringList(rowKey);
            if (rowDatas == null) return null;
            var rowIndex       = ToRowIndex(code);
            if (rowDatas.Count <= rowIndex) return null;
            var role           = rowDatas[rowIndex];
            rowDatas[rowIndex] = string.Empty;
            Set(rowKey, rowDatas);
            return role;
        }

        public string GetRole(int code)
        {
            var rowKey   = ToRowKey(code);
            var rowDatas = GetStringList(rowKey);
            if (rowDatas == null) return string.Empty;
            var rowIndex = ToRowIndex(code);
            if (rowDatas.Count <= rowIndex) return string.Empty;
            return rowDatas[rowIndex];
        }

        /// <summary>
        /// Appends to the end of the code's row, so the role sits at the code's position only when
        /// codes arrive in order with no gaps; for example, codes 1, 2 and 3 fill positions 0, 1
        /// and 2.
        /// </summary>
        public void AddRole(int code, string role)
        {
            var rowKey   = ToRowKey(code);
            var rowDatas = GetStringList(rowKey);
            if (rowDatas == null) rowDatas = new List<string>(CountPerRow);
            rowDatas.Add(role);
            Set(rowKey, rowDatas);
        }
    }
}
