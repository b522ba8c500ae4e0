/*
 * Stores an untyped native argument pointer given at construction.
 */
namespace libimage.Managed
{
	public class StaticPreviewThread
	{
		private unsafe void* m_pArguments;

		unsafe public StaticPreviewThread(void* pArguments)
		{
			m_pArguments = pArguments;
		}
	}
}
