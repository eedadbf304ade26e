// Stand-in for the commercial Lassalle AddFlow diagram control: a canvas of labelled nodes that
// the user can drag, with an optional grid and a zoom.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Lassalle.WPF.Flow
{
    /// <summary>
    /// A labelled box on the diagram; Tag holds the object it stands for.
    /// </summary>
    public class Node : Border
    {
        public Node(double x, double y, string text)
        {
            Child = new TextBlock { Text = text, Margin = new Thickness(6, 3, 6, 3) };
            BorderBrush = Brushes.Black;
            BorderThickness = new Thickness(1);
            Background = Brushes.White;
            Canvas.SetLeft(this, x);
            Canvas.SetTop(this, y);
        }

        public Point Location
        {
            get { return new Point(Canvas.GetLeft(this), Canvas.GetTop(this)); }
        }
    }

    public class AddFlow : Canvas
    {
        private const double GridStep = 20;
        private Node _dragged;
        private Point _dragOffset;

        public static readonly DependencyProperty GridDrawProperty = DependencyProperty.Register(
            "GridDraw", typeof(bool), typeof(AddFlow), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public AddFlow()
        {
            Background = Brushes.White;
        }

        public bool GridDraw
        {
            get { return (bool)GetValue(GridDrawProperty); }
            set { SetValue(GridDrawProperty, value); }
        }

        /// <summary>
        /// Scale of the whole diagram; 1 draws it at its own size.
        /// </summary>
        public double Zoom
        {
            get { return LayoutTransform is ScaleTransform ? ((ScaleTransform)LayoutTransform).ScaleX : 1.0; }
            set { LayoutTransform = new ScaleTransform(value, value); }
        }

        public IEnumerable<Node> Nodes
        {
            get { return Children.OfType<Node>(); }
        }

        public void AddNode(Node node)
        {
            Children.Add(node);
        }

        public void Clear()
        {
            Children.Clear();
        }

        /// <summary>
        /// The canvas asks for the room its nodes take, so a scroll viewer around it can scroll.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(constraint);
            var size = new Size();
            foreach (var node in Nodes)
            {
                size.Width = System.Math.Max(size.Width, node.Location.X + node.DesiredSize.Width);
                size.Height = System.Math.Max(size.Height, node.Location.Y + node.DesiredSize.Height);
            }
            return size;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            if (!GridDraw)
            {
                return;
            }
            var pen = new Pen(Brushes.LightGray, 0.5);
            for (double x = GridStep; x < ActualWidth; x += GridStep)
            {
                dc.DrawLine(pen, new Point(x, 0), new Point(x, ActualHeight));
            }
            for (double y = GridStep; y < ActualHeight; y += GridStep)
            {
                dc.DrawLine(pen, new Point(0, y), new Point(ActualWidth, y));
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            var element = e.OriginalSource as DependencyObject;
            while (element != null && !(element is Node))
            {
                element = VisualTreeHelper.GetParent(element);
            }
            _dragged = element as Node;
            if (_dragged != null)
            {
                var position = e.GetPosition(this);
                _dragOffset = new Point(position.X - _dragged.Location.X, position.Y - _dragged.Location.Y);
                CaptureMouse();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragged != null)
            {
                var position = e.GetPosition(this);
                SetLeft(_dragged, System.Math.Max(0, position.X - _dragOffset.X));
                SetTop(_dragged, System.Math.Max(0, position.Y - _dragOffset.Y));
                InvalidateMeasure();
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            _dragged = null;
            ReleaseMouseCapture();
        }
    }
}
