using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

/// <summary>
/// The native package that the creation wizard builds: its type and the name the user gives it.
/// </summary>
public unsafe struct CBaseFile
{
	public int Type;

	public fixed char Name[64];
}
