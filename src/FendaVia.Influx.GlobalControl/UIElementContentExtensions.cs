using FendaVia.Influx.Client;

namespace FendaVia.Influx.GlobalControl
{
    public static class UIElementContentExtensions
    {
        // Crée une WidgetContent personnalisée dans la section en paramètre et la garde en référence
        public static GlobalControlWidget CreateGlobalControlWidget(this IUIElementContent section)
        {
            // Built from the section's own context.
            var widget = new GlobalControlWidget(section.Context);
            section.Content = widget;
            // Returns the same instance just assigned as the section's content.
            return widget;
        }
    }
}
