/*
 * Callback through which a page performs a navigation it has already prepared.
 */
namespace MobiReader
{
    public interface INavigatorCallBack
    {
        void Navigate();
    }
}
