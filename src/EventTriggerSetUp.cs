/*
 * Turns four UI graphics into hold-to-drive buttons for the car tagged UserCar. Start caches that
 * car in go, then each Init method adds a PointerDown and a PointerUp entry to its graphic's
 * EventTrigger. Press handlers write 1 or -1 into the RCC_CarControllerV3 gas, brake or steer
 * input, and release handlers write 0, so an input lasts only while the pointer is held.
 * UI_Element drives gas, UI_Element1 brake, UI_Element2 steer left and UI_Element3 steer right.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class EventTriggerSetUp : MonoBehaviour
{
    public Graphic UI_Element;
    public Graphic UI_Element1;
    public Graphic UI_Element2;
    public Graphic UI_Element3;

    public GameObject go;

    // Use this for initialization
    void Start()
    {
        // Must run before the Init calls. Every handler reads go, and the car is looked up only
        // once here.
        go = GameObject.FindGameObjectWithTag("UserCar");
        InitEventsSystem();
        InitEventsSystem1();
        InitEventsSystem2();
        InitEventsSystem3();
    }

    /// <summary>
    /// Reuses an EventTrigger already on the graphic or adds one. Entries are appended without
    /// removing existing ones, so a second call would register duplicate handlers that both fire.
    /// </summary>
    private void InitEventsSystem()
    {
        EventTrigger trigger = UI_Element.gameObject.GetComponent<EventTrigger>();

        if (trigger == null)
        {
            trigger = UI_Element.gameObject.AddComponent<EventTrigger>();
        }

        if (trigger.triggers == null)
        {
            trigger.triggers = new List<EventTrigger.Entry>();
        }

        // The PointerDown entry sets gas to 1.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        EventTrigger.TriggerEvent trigger_Event = new EventTrigger.TriggerEvent();
        UnityAction<BaseEventData> call_Back;

        call_Back = new UnityAction<BaseEventData>(pointerClickAcc);
        trigger_Event.AddListener(call_Back);

        entry.eventID = EventTriggerType.PointerDown;
        entry.callback = trigger_Event;
        trigger.triggers.Add(entry);

        // A fresh Entry and TriggerEvent are needed for the second event, because changing the
        // first objects would alter the PointerDown entry already in the list.
        entry = new EventTrigger.Entry();
        trigger_Event = new EventTrigger.TriggerEvent();
        call_Back = new UnityAction<BaseEventData>(pointerClickOffAcc);
        trigger_Event.AddListener(call_Back);

        // The PointerUp entry sets gas back to 0, which ends acceleration when the finger lifts.
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback = trigger_Event;
        trigger.triggers.Add(entry);
    }


    /// <summary>
    /// Same pattern as InitEventsSystem, for the brake button.
    /// </summary>
    private void InitEventsSystem1()
    {
        EventTrigger trigger = UI_Element1.gameObject.GetComponent<EventTrigger>();

        if (trigger == null)
        {
            trigger = UI_Element1.gameObject.AddComponent<EventTrigger>();
        }

        if (trigger.triggers == null)
        {
            trigger.triggers = new List<EventTrigger.Entry>();
        }

        EventTrigger.Entry entry = new EventTrigger.Entry();
        EventTrigger.TriggerEvent trigger_Event = new EventTrigger.TriggerEvent();
        UnityAction<BaseEventData> call_Back;

        call_Back = new UnityAction<BaseEventData>(pointerClickBrack);
        trigger_Event.AddListener(call_Back);

        entry.eventID = EventTriggerType.PointerDown;
        entry.callback = trigger_Event;
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        trigger_Event = new EventTrigger.TriggerEvent();
        call_Back = new UnityAction<BaseEventData>(pointerClickOffBrack);
        trigger_Event.AddListener(call_Back);

        entry.eventID = EventTriggerType.PointerUp;
        entry.callback = trigger_Event;
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// Left button: steer is -1 while held.
    /// </summary>
    private void InitEventsSystem2()
    {
        EventTrigger trigger = UI_Element2.gameObject.GetComponent<EventTrigger>();

        if (trigger == null)
        {
            trigger = UI_Element2.gameObject.AddComponent<EventTrigger>();
        }

        if (trigger.triggers == null)
        {
            trigger.triggers = new List<EventTrigger.Entry>();
        }

        EventTrigger.Entry entry = new EventTrigger.Entry();
        EventTrigger.TriggerEvent trigger_Event = new EventTrigger.TriggerEvent();
        UnityAction<BaseEventData> call_Back;

        call_Back = new UnityAction<BaseEventData>(pointerClickLeft);
        trigger_Event.AddListener(call_Back);

        entry.eventID = EventTriggerType.PointerDown;
        entry.callback = trigger_Event;
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        trigger_Event = new EventTrigger.TriggerEvent();
        call_Back = new UnityAction<BaseEventData>(pointerClickOffLeft);
        trigger_Event.AddListener(call_Back);

        entry.eventID = EventTriggerType.PointerUp;
        entry.callback = trigger_Event;
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// Right button: steer is +1 while held.
    /// </summary>
    private void InitEventsSystem3()
    {
        EventTrigger trigger = UI_Element3.gameObject.GetComponent<EventTrigger>();

        if (trigger == null)
        {
            trigger = UI_Element3.gameObject.AddComponent<EventTrigger>();
        }

        if (trigger.triggers == null)
        {
            trigger.triggers = new List<EventTrigger.Entry>();
        }

        EventTrigger.Entry entry = new EventTrigger.Entry();
        EventTrigger.TriggerEvent trigger_Event = new EventTrigger.TriggerEvent();
        UnityAction<BaseEventData> call_Back;

        call_Back = new UnityAction<BaseEventData>(pointerClickRight);
        trigger_Event.AddListener(call_Back);

        entry.eventID = EventTriggerType.PointerDown;
        entry.callback = trigger_Event;
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        trigger_Event = new EventTrigger.TriggerEvent();
        call_Back = new UnityAction<BaseEventData>(pointerClickOffRight);
        trigger_Event.AddListener(call_Back);

        entry.eventID = EventTriggerType.PointerUp;
        entry.callback = trigger_Event;
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// The controller is looked up with GetComponent on every event rather than cached.
    /// </summary>
    public void pointerClickBrack(BaseEventData eventData)
    {
        go.GetComponent<RCC_CarControllerV3>().brakeInput = 1;
    }

    public void pointerClickOffBrack(BaseEventData eventData)
    {
        go.GetComponent<RCC_CarControllerV3>().brakeInput = 0;
    }

    public void pointerClickAcc(BaseEventData eventData)
    {
        go.GetComponent<RCC_CarControllerV3>().gasInput = 1;
    }

    public void pointerClickOffAcc(BaseEventData eventData)
    {
        go.GetComponent<RCC_CarControllerV3>().gasInput = 0;
    }

    public void pointerClickLeft(BaseEventData eventData)
    {
        go.GetComponent<RCC_CarControllerV3>().steerInput = -1;
    }

    /// <summary>
    /// Both steer releases write 0, so lifting one button centres the steering even if the other is
    /// still held.
    /// </summary>
    public void pointerClickOffLeft(BaseEventData eventData)
    {
        go.GetComponent<RCC_CarControllerV3>().steerInput = 0;
    }

    public void pointerClickRight(BaseEventData eventData)
    {
        go.GetComponent<RCC_CarControllerV3>().steerInput = 1;
    }

    public void pointerClickOffRight(BaseEventData eventData)
    {
        go.GetComponent<RCC_CarControllerV3>().steerInput = 0;
    }
}
