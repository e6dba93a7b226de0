/*
 * Shows a two-button modal dialog and lets a coroutine wait on it. Show builds the box's objects,
 * wires each button to Close with its own EventId, and records the box in a static list of open
 * boxes. Close can come from a button or from CloseAll. It marks the box closed, removes it from
 * the list and destroys its objects, which ends keepWaiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A modal box with a title, a message and two buttons, built in code so it works before any
/// asset is loaded. Yield it to wait until it closes; onComplete tells which button closed it.
/// </summary>
public class MessageBox : CustomYieldInstruction
{
    public enum EventId
    {
        Ok,
        Cancel,
    }

    private static readonly List<MessageBox> openBoxes = new List<MessageBox>();

    public event Action<EventId> onComplete;
    public bool isOk { get; private set; }
    private bool isClosed;
    private GameObject root;

    /// <summary>
    /// A coroutine that yields the box resumes only after Close has set isClosed.
    /// </summary>
    public override bool keepWaiting => !isClosed;

    public static MessageBox Show(string title, string content, string okText, string cancelText)
    {
        MessageBox box = new MessageBox();
        box.root = new GameObject("MessageBox", typeof(RectTransform));
        // Order 1000 draws the box in front of canvases with a lower sorting order.
        box.root.AddComponent<Canvas>().sortingOrder = 1000;
        AddText(box.root.transform, "txt_Title", title);
        AddText(box.root.transform, "txt_Content", content);
        AddButton(box.root.transform, "btn_Ok", okText).onClick.AddListener(() => box.Close(EventId.Ok));
        AddButton(box.root.transform, "btn_Cancel", cancelText).onClick.AddListener(() => box.Close(EventId.Cancel));
        openBoxes.Add(box);
        return box;
    }

    /// <summary>Closes every open box without raising onComplete.</summary>
    public static void CloseAll()
    {
        // ToArray iterates a copy because Close removes each box from openBoxes during the loop.
        foreach (MessageBox box in openBoxes.ToArray())
        {
            box.Close(null);
        }
    }

    private void Close(EventId? id)
    {
        // Repeat calls return here, so each box destroys its root and raises onComplete at most
        // once.
        if (isClosed)
        {
            return;
        }
        isClosed = true;
        // A null id from CloseAll compares unequal to Ok, so isOk ends up false.
        isOk = id == EventId.Ok;
        openBoxes.Remove(this);
        UnityEngine.Object.Destroy(root);
        if (id.HasValue)
        {
            onComplete?.Invoke(id.Value);
        }
    }

    private static Text AddText(Transform parent, string name, string content)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        Text text = go.AddComponent<Text>();
        text.text = content;
        return text;
    }

    private static Button AddButton(Transform parent, string name, string label)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.AddComponent<Image>();
        AddText(go.transform, "txt_Label", label);
        return go.AddComponent<Button>();
    }
}
