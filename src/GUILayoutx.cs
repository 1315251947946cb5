/*
 * Draws immediate-mode GUI lists. SelectionList lays out one rectangle per item and returns the
 * selected index, which the caller must store and pass back on the next OnGUI call. SelectList
 * draws one button per item instead. The shorter overloads fill in the skin's "Label" style and a
 * null callback.
 */
using System.Collections;
using UnityEngine;

public class GUILayoutx {
    public delegate void ListClickCallback(int index);
    
	public static int SelectionList(int selected, GUIContent[] list) {
		return SelectionList(selected, list, "Label", null);
	}
	public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle) {
		return SelectionList(selected, list, elementStyle, null);
	}
    public static int SelectionList(int selected, GUIContent[] list, ListClickCallback callback) {
		return SelectionList(selected, list, "Label", callback);
	}
	/// <summary>
	/// Runs once per GUI event. GetRect is called for every item on every event, so layout and
	/// repaint see the same controls. A MouseDown over an item selects it and consumes the event. A
	/// double click, reported on MouseUp, calls the callback. Repaint draws each item with its
	/// hover and selected state. For example, a double click on item 2 first selects it on
	/// MouseDown, then calls callback(2).
	/// </summary>
	public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle, ListClickCallback callback) {
		for (int i = 0; i < list.Length; i++) {
			Rect r = GUILayoutUtility.GetRect(list[i], elementStyle);
			
			bool mouseIsOver = r.Contains( Event.current.mousePosition );
			if ( mouseIsOver && Event.current.type == EventType.MouseDown ) {
				selected = i;
				Event.current.Use();
			} else if ( mouseIsOver && callback != null && Event.current.type == EventType.MouseUp && Event.current.clickCount == 2 ) {
        		callback(i);
				Event.current.Use();
			} else if (Event.current.type == EventType.Repaint) {
				elementStyle.Draw(r, list[i], mouseIsOver, false,  i == selected, false);		
			}
		}	
		return selected;
	}
	
	public static int SelectionList(int selected, string[] list) {
		return SelectionList(selected, list, "Label", null);
	}
	public static int SelectionList(int selected, string[] list, GUIStyle elementStyle) {
		return SelectionList(selected, list, elementStyle, null);
	}
    public static int SelectionList(int selected, string[] list, ListClickCallback callback) {
		return SelectionList(selected, list, "Label", callback);
	}
	/// <summary>
	/// Same logic as the GUIContent version, with each string wrapped in a GUIContent for layout.
	/// </summary>
	public static int SelectionList(int selected, string[] list, GUIStyle elementStyle, ListClickCallback callback) {
		for (int i = 0; i < list.Length; i++) {
			Rect r = GUILayoutUtility.GetRect(new GUIContent(list[i]), elementStyle);
			
			bool mouseIsOver = r.Contains( Event.current.mousePosition );
			if ( mouseIsOver && Event.current.type == EventType.MouseDown ) {
				selected = i;
				Event.current.Use();
			} else if ( mouseIsOver && callback != null && Event.current.type == EventType.MouseUp && Event.current.clickCount == 2 ) {
        		callback(i);
				Event.current.Use();
			} else if (Event.current.type == EventType.Repaint) {
				elementStyle.Draw(r, list[i], mouseIsOver, false,  i == selected, false);		
			}
		}	
		return selected;
	}
    
    /// <summary>
    /// The index i follows enumeration order, so the handler receives the clicked item's position
    /// in the collection. The handler must not be null once any button is clicked.
    /// </summary>
    public static void SelectList(ICollection list, GUIStyle defaultStyle, ListClickCallback itemHandler) {
        int i = 0;
        
        foreach(object item in list) {
            if (GUILayout.Button(item.ToString(), defaultStyle)) {
                itemHandler(i);
            }
            i++;
        }
    }
}
