// Stand-in for UI Toolkit (UnityEngine.UIElements): a UIDocument whose tree is read from the project's UXML file.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
    public class VisualElement
    {
        readonly List<VisualElement> children = new();
        public string name;
        public IStyle style { get; } = new Style();

        public void Add(VisualElement child) => children.Add(child);

        /// <summary>The first element of type T, with that name where one is given, in this element's subtree.</summary>
        public T Q<T>(string name = null) where T : VisualElement
        {
            if (this is T match && (name == null || this.name == name)) return match;
            foreach (var child in children)
                if (child.Q<T>(name) is T found) return found;
            return null;
        }

        class Style : IStyle
        {
            public StyleBackground backgroundImage { get; set; }
        }
    }

    public interface IStyle
    {
        StyleBackground backgroundImage { get; set; }
    }

    public struct StyleBackground
    {
        public Sprite sprite;
        public StyleBackground(Sprite v) => sprite = v;
    }

    public class TextElement : VisualElement
    {
        public string text = "";
    }

    public class Label : TextElement
    {
        public Label() { }
        public Label(string text) => this.text = text;
    }

    public class Button : TextElement
    {
        public event Action clicked;
        /// <summary>For the start: a click on the button.</summary>
        public void Click() => clicked?.Invoke();
    }

    /// <summary>A UXML file: its elements, names and text.</summary>
    public class VisualTreeAsset : Object
    {
        readonly string path;
        public VisualTreeAsset(string path) => this.path = path;

        public VisualElement CloneTree()
        {
            var root = new VisualElement();
            // Returns a plain VisualElement, where UI Toolkit's CloneTree returns a
            // TemplateContainer.
            foreach (var e in XDocument.Load(path).Root.Elements()) root.Add(Build(e));
            return root;
        }

        static VisualElement Build(XElement e)
        {
            // Only Button and Label get their own types here; any other UXML tag becomes a plain
            // VisualElement, unlike UI Toolkit, which builds the matching control.
            VisualElement v = e.Name.LocalName switch { "Button" => new Button(), "Label" => new Label(), _ => new VisualElement() };
            v.name = (string)e.Attribute("name");
            if (v is TextElement t) t.text = (string)e.Attribute("text") ?? "";
            foreach (var child in e.Elements()) v.Add(Build(child));
            return v;
        }
    }

    public class UIDocument : Behaviour
    {
        public VisualTreeAsset visualTreeAsset;
        VisualElement root;
        public VisualElement rootVisualElement => root ??= visualTreeAsset?.CloneTree() ?? new VisualElement();
    }
}
