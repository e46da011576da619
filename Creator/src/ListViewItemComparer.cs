/*
 * Sorts ListView items by comparing the text of one chosen subitem column as strings, in ascending
 * or inverted order as set when constructed.
 */
using System.Collections;
using System.Runtime.InteropServices;

class ListViewItemComparer : IComparer {
	int col;

	bool reverse;

	public ListViewItemComparer(int column, [MarshalAs(UnmanagedType.U1)] bool rev) {
		reverse = rev;
		col = column;
	}

	public ListViewItemComparer() {
		col = 0;
		reverse = false;
	}

	/// <summary>
	/// Reversed order swaps the arguments; a non-ListViewItem argument or out-of-range column
	/// throws.
	/// </summary>
	public virtual int Compare(object x, object y) {
		int result;
		if (!reverse) {
			result = string.Compare(((System.Windows.Forms.ListViewItem)x).SubItems[col].Text, ((System.Windows.Forms.ListViewItem)y).SubItems[col].Text);
		}
		else {
			result = string.Compare(((System.Windows.Forms.ListViewItem)y).SubItems[col].Text, ((System.Windows.Forms.ListViewItem)x).SubItems[col].Text);
		}

		return result;
	}
}
