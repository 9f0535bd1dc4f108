// Stand-in of the FendaVia Influx host platform (not the real one): the web client's composition
// model (entity details, sections, panels, charts, widgets), a plain object model that records what is added.
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Entities;

namespace FendaVia.Influx.Client
{
    public interface IClientCompositionContext
    {
        IHierarchyService HierarchyService { get; }
    }

    public class ClientCompositionContext : IClientCompositionContext
    {
        public ClientCompositionContext(IHierarchyService hierarchyService)
        {
            HierarchyService = hierarchyService;
        }

        public IHierarchyService HierarchyService { get; }
    }

    public interface IUIElementContent
    {
        IClientCompositionContext Context { get; }

        object Content { get; set; }
    }

    public enum WidgetDisplayConfigurationSize
    {
        Half,
        FullWidth,
    }

    public enum ChartDataStyleType
    {
        Measured,
        Prediction,
        TimeSeries,
        Step,
    }

    public enum ChartSerieType
    {
        Line,
        Area,
        StepLine,
        Stepline = StepLine,
    }

    public abstract class Widget
    {
        protected Widget(IClientCompositionContext context)
        {
            Context = context;
        }

        public IClientCompositionContext Context { get; }
    }

    public class TextListWidget : Widget
    {
        public TextListWidget(IClientCompositionContext context, IEnumerable<ScalarTimeSeries> timeSeries)
            : base(context)
        {
            TimeSeries = timeSeries.Where(t => t != null).Select(t => new ClientTimeSeries<double>(t)).ToList();
        }

        public List<ClientTimeSeries<double>> TimeSeries { get; }
    }

    public class ClientTimeSeries<T>
    {
        public ClientTimeSeries(ScalarTimeSeries timeSeries)
        {
            TimeSeriesId = timeSeries.Id;
            Name = timeSeries.Name;
        }

        public Guid TimeSeriesId { get; }

        public string Name { get; }
    }

    public class EntityDetails
    {
        public EntityDetails(IClientCompositionContext context)
        {
            Context = context;
        }

        public IClientCompositionContext Context { get; }

        public List<EntityDetailsSection> Sections { get; } = new List<EntityDetailsSection>();

        public EntityDetailsSection CreateNewSection(string name, int? position = null)
        {
            var section = new EntityDetailsSection(Context, name);
            Sections.Insert(position ?? Sections.Count, section);
            return section;
        }
    }

    /// <summary>An element of the page whose content is set by what is created in it.</summary>
    public abstract class UIElementContent : IUIElementContent
    {
        protected UIElementContent(IClientCompositionContext context)
        {
            Context = context;
        }

        public IClientCompositionContext Context { get; }

        public object Content { get; set; }

        public Chart CreateChart()
        {
            var chart = new Chart();
            Content = chart;
            return chart;
        }
    }

    public class EntityDetailsSection : UIElementContent
    {
        public EntityDetailsSection(IClientCompositionContext context, string name)
            : base(context)
        {
            Name = name;
        }

        public string Name { get; }

        public StackPanel CreateStackPanel()
        {
            var stackPanel = new StackPanel(Context);
            Content = stackPanel;
            return stackPanel;
        }
    }

    public class StackPanel
    {
        private readonly IClientCompositionContext context;

        public StackPanel(IClientCompositionContext context)
        {
            this.context = context;
        }

        public bool IsHorizontal { get; private set; }

        public bool HasScroll { get; private set; } = true;

        public List<Panel> Panels { get; } = new List<Panel>();

        public StackPanel WithHorizontalDirection()
        {
            IsHorizontal = true;
            return this;
        }

        public StackPanel WithScroll(bool scroll)
        {
            HasScroll = scroll;
            return this;
        }

        public Panel AddPanel(WidgetDisplayConfigurationSize size)
        {
            var panel = new Panel(context, size);
            Panels.Add(panel);
            return panel;
        }
    }

    public class Panel : UIElementContent
    {
        public Panel(IClientCompositionContext context, WidgetDisplayConfigurationSize size)
            : base(context)
        {
            Size = size;
        }

        public WidgetDisplayConfigurationSize Size { get; }

        public bool Fill { get; private set; }

        public Panel WithFill()
        {
            Fill = true;
            return this;
        }

        public TextListWidget CreateTextListWidget(IEnumerable<ScalarTimeSeries> timeSeries)
        {
            var widget = new TextListWidget(Context, timeSeries);
            Content = widget;
            return widget;
        }
    }

    public class Chart
    {
        public List<ChartGroup> Groups { get; } = new List<ChartGroup>();

        public ChartGroup CreateGroup(string name)
        {
            var group = new ChartGroup(name);
            Groups.Add(group);
            return group;
        }

        public ChartGroup GetOrCreateGroup(string name) => Groups.FirstOrDefault(g => g.Name == name) ?? CreateGroup(name);
    }

    public class ChartGroup
    {
        public ChartGroup(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool IsSmallHeight { get; private set; }

        public List<ChartSeries> Series { get; } = new List<ChartSeries>();

        public ChartGroup AddTimeSeries(ITimeSeriesBase timeSeries, ChartDataStyleType dataStyle = ChartDataStyleType.Measured, ChartSerieType serieType = ChartSerieType.Line, string color = null, string legendStyleFormat = null, bool extendLastValue = false, double? top = null)
        {
            var series = new ChartSeries(timeSeries, dataStyle, serieType) { Color = color, LegendStyleFormat = legendStyleFormat, Top = top };
            series.ExtendLastValue(extendLastValue);
            Series.Add(series);
            return this;
        }

        public ChartGroup AddTimeSeries(ITimeSeriesBase timeSeries, ChartDataStyleType dataStyleType, ChartSerieType seriesType)
            => AddTimeSeries(timeSeries, dataStyle: dataStyleType, serieType: seriesType, color: null);

        public ChartGroup SetSmallHeight()
        {
            IsSmallHeight = true;
            return this;
        }
    }

    public class ChartSeries
    {
        public ChartSeries(ITimeSeriesBase timeSeries, ChartDataStyleType dataStyle, ChartSerieType serieType)
        {
            TimeSeries = timeSeries;
            DataStyle = dataStyle;
            SerieType = serieType;
        }

        public ITimeSeriesBase TimeSeries { get; }

        public ChartDataStyleType DataStyle { get; }

        public ChartSerieType SerieType { get; }

        public string Color { get; init; }

        public string LegendStyleFormat { get; init; }

        public double? Top { get; init; }

        public bool IsLastValueExtended { get; private set; }

        public void ExtendLastValue(bool extend) => IsLastValueExtended = extend;
    }
}
