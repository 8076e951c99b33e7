/*
 * View layouts. ONEPANEL and FOURPANELS are aliases of SingleView and QuadView, and TWOPANELS is
 * its own value, 2.
 */
namespace PelviNor
{
    public enum ViewLayout
    {
        SingleView,
        QuadView,
        TWOPANELS,
        ONEPANEL = SingleView,
        FOURPANELS = QuadView
    }
}
