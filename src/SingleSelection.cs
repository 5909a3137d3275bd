/*
 * Keeps at most one SelectableElement selected within a group. Each added element is handed a
 * shared callback through OnSelectThis. When an element reports that it was selected, the callback
 * records it and sets IsSelected to false on every other element in the list. Remove only takes
 * the element out of the list.
 */
using System.Collections.Generic;
using System;

public class SingleSelection
{
    private SelectableElement selectedElement;
    public List<SelectableElement> Elements { get { return _elements; } }

    private List<SelectableElement> _elements;

    /// <summary>
    /// A single delegate instance is created in the constructor and passed to every element.
    /// </summary>
    private Action<SelectableElement> _onSelectOne;

    /// <summary>
    /// Default Constructor
    /// </summary>
    public SingleSelection()
    {
        _elements = new List<SelectableElement>();
        _onSelectOne = OnSelectOne;
    }

    /// <summary>
    /// Constructor with initialization
    /// </summary>
    public SingleSelection(params SelectableElement[] selectables)
    {
        _elements = new List<SelectableElement>();
        _onSelectOne = OnSelectOne;
        foreach (SelectableElement item in selectables)
        {
            Add(item);
        }
    }

    private void OnSelectOne(SelectableElement item)
    {
        selectedElement = item;
        // Deselect other items
        foreach (SelectableElement itemTemp in _elements)
        {
            // Elements are compared with Equals, so the reporting element keeps its selection.
            if (!itemTemp.Equals(item))
            {
                itemTemp.IsSelected = false;
            }
        }
    }

    public void Add(SelectableElement element)
    {
        // Duplicate adds are ignored, so an element is never handed the callback twice.
        if (!_elements.Contains(element))
        {
            _elements.Add(element);
            element.OnSelectThis(_onSelectOne);
        }
    }

    public void Remove(SelectableElement element)
    {
        if (_elements.Contains(element))
        {
            _elements.Remove(element);
        }
    }

    /// <summary>
    /// Clears every element's selection and forgets the recorded one.
    /// </summary>
    public void DeselectAll()
    {
        foreach (SelectableElement item in _elements)
        {
            item.IsSelected = false;
        }
        selectedElement = null;
    }
}
