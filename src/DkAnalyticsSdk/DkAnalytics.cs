/*
 * Builds analytics events as JSON objects and hands them to the session component for posting to a
 * collection under Url. Every event starts from _prepareJson, which adds the device id and the
 * current date; the public methods add their own fields and pick the collection name. The static
 * constructor also hooks Unity's log, so warnings and errors become quality events without
 * explicit calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using WWW = UnityEngine.WWW;

namespace DkAnalyticsSdk
{
    public static class DkAnalytics
    {
        public const string Url = "http://analytics.example/api";

        /// <summary>
        /// Read once in the static constructor and sent with every event.
        /// </summary>
        private static readonly string Udid;

        static DkAnalytics()
        {
            Udid = SystemInfo.deviceUniqueIdentifier;
            // Registering here means the hook starts the first time any member of this class is
            // used.
            Application.RegisterLogCallback(HandleLog);
        }

        private static void HandleLog(string logString, string stackTrace, LogType type)
        {
            // Plain log messages are dropped; only warnings, errors, asserts and exceptions are
            // reported.
            if (type == LogType.Log)
                return;

            // Warning maps to Warning; Assert, Error and Exception map to Error; any other type
            // falls through to Trivial.
            var eventType = type == LogType.Warning
                                ? QualityEventType.Warning
                                : type == LogType.Assert || type == LogType.Error || type == LogType.Exception
                                      ? QualityEventType.Error
                                      : QualityEventType.Trivial;

            QualityEvent(eventType, logString, stackTrace);
        }

        public static void SessionEvent()
        {
            DkAnalyticsSession.Instance.SendWWW("sessions", _prepareJson());
        }

        public static void ResourceEvent(ResourceEventType resourceEventType, string currency, int amount, string itemId)
        {
            var json = _prepareJson();
            json.Add("resource_event_type", resourceEventType.ToString());
            json.Add("currency", currency);
            json.Add("amount", amount);
            json.Add("item_id", itemId);

            DkAnalyticsSession.Instance.SendWWW("resource", json);
        }

        public static void ProgressionEvent(ProgressionEventType progressionEventType, string levelName, string phase)
        {
            var json = _prepareJson();
            json.Add("progression_event_type", progressionEventType.ToString());
            json.Add("level_name", levelName);
            json.Add("phase", phase);

            DkAnalyticsSession.Instance.SendWWW("progression", json);
        }

        public static void CustomEvent(string customEventName, string value)
        {
            // A single string is wrapped as an object with one value field, so all custom events
            // share one shape.
            var json = new JSONObject();
            json.Add("value", value);

            CustomEvent(customEventName, json);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> value)
        {
            var json = new JSONObject();
            foreach (var pair in value)
            {
                // Each value is stored as its ToString text, so numbers and booleans arrive as
                // strings; a null value throws.
                json.Add(pair.Key, new JSONValue(pair.Value.ToString()));
            }

            CustomEvent(customEventName, json);
        }

        public static void CustomEvent(string customEventName, JSONObject value)
        {
            var json = _prepareJson();
            json.Add("custom_event_name", customEventName);
            json.Add("value", value);

            DkAnalyticsSession.Instance.SendWWW("custom_events", json);
        }

        public static void QualityEvent(QualityEventType qualityEventType, string message, string stackTrace)
        {
            var json = _prepareJson();
            json.Add("quality_event_type", qualityEventType.ToString());
            json.Add("message", message);
            json.Add("stack_trace", stackTrace);

            DkAnalyticsSession.Instance.SendWWW("quality", json);
        }

        private static JSONObject _prepareJson()
        {
            var json = new JSONObject();

            var time = DateTime.Now;
            json.Add("deviceId", Udid);
            // Only the local date is sent, as year-month-day with no zero padding, so all events
            // from one day share a timestamp.
            json.Add("timestamp", string.Format("{0}-{1}-{2}", time.Year, time.Month, time.Day));

            return json;
        }

        public enum ResourceEventType
        {
            Sink,
            Source
        }

        public enum ProgressionEventType
        {
            Started,
            Completed,
            Failed
        }

        public enum QualityEventType
        {
            Trivial,
            Warning,
            Error
        }
    }
}
