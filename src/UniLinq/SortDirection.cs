/*
 * Declares the internal sort direction used inside UniLinq, either ascending or descending.
 */
namespace UniLinq
{
    enum SortDirection { Ascending, Descending };
}
