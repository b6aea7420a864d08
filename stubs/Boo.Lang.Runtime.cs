// Stand-in for the Boo language runtime's RuntimeServices.op_Addition, which scripts converted
// from Boo call for "string + value". This is a stand-in, not the runtime: it only concatenates.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}
	}
}
