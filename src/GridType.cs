using UnityEngine;
using iGUI;

/// <summary>
/// How a grid is organised.
/// </summary>
public enum GridType {
	/// <summary>
	/// The grid is organised in rows.
	/// </summary>
	RowBased,
	/// <summary>
	/// The grid is organised in columns.
	/// </summary>
	ColumnBased
};
