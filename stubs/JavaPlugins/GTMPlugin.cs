// Stands in for the Java class com.telrenex.gtm.GTMPlugin (Google Tag Manager remote config): the container is a JSON file of variable name -> value.
// A value may instead be an object keyed by the data layer's current "expID" (a value that depends on the experiment,
// read when asked): {"expKey": {"1": "1", "2": "2"}, "MascotPrices": {"": "100;200", "2": "50;100"}}.
// The member "" answers when no member matches the expID; with neither, the variable is absent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace com.telrenex.gtm
{
	public class GTMPlugin
	{
		private readonly Dictionary<string, string> dataLayer = new Dictionary<string, string>();
		private Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
		private string containerFile;
		private bool isDefault = true;
		private long lastRefreshTime;

		public GTMPlugin(object activity, string gameObjectName)
		{
		}

		/// <summary>Loads the container file; returns whether one was found.</summary>
		public bool Initialize(string containerId, string binaryContainerName, bool debugMode)
		{
			containerFile = binaryContainerName;
			Refresh();
			return !isDefault;
		}

		/// <summary>Reads the container file from Application.persistentDataPath if there, else from Application.streamingAssetsPath.</summary>
		public void Refresh()
		{
			values = new Dictionary<string, JsonElement>();
			isDefault = true;
			lastRefreshTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			if (string.IsNullOrEmpty(containerFile))
				return;
			foreach (string folder in new[] { Application.persistentDataPath, Application.streamingAssetsPath })
			{
				string path = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, containerFile);
				if (path == null || !File.Exists(path))
					continue;
				try
				{
					using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
					{
						foreach (JsonProperty property in document.RootElement.EnumerateObject())
							values[property.Name] = property.Value.Clone();
					}
				}
				catch (JsonException e)
				{
					throw new InvalidDataException(path + ": " + e.Message, e);
				}
				isDefault = false;
				return;
			}
		}

		/// <summary>A string's text, or the JSON text of any other value; "" if absent.</summary>
		public string GetString(string name)
		{
			JsonElement value;
			if (!values.TryGetValue(name, out value))
				return "";
			if (value.ValueKind == JsonValueKind.Object)
			{
				JsonElement variants = value;
				if (!variants.TryGetProperty(GetValueFromDataLayer("expID"), out value))
					variants.TryGetProperty("", out value);
			}
			if (value.ValueKind == JsonValueKind.Undefined || value.ValueKind == JsonValueKind.Null)
				return "";
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}

		public bool GetBool(string name)
		{
			bool result;
			return bool.TryParse(GetString(name), out result) && result;
		}

		public long GetLong(string name)
		{
			long result;
			if (long.TryParse(GetString(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				return result;
			return (long)GetDouble(name);
		}

		public double GetDouble(string name)
		{
			double result;
			return double.TryParse(GetString(name), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
		}

		public void PushValueToDataLayer(string key, string value)
		{
			dataLayer[key] = value;
		}

		public string GetValueFromDataLayer(string key)
		{
			string value;
			return dataLayer.TryGetValue(key, out value) ? value : "";
		}

		/// <summary>Milliseconds since 1970 of the last load.</summary>
		public long GetLastRefreshTime()
		{
			return lastRefreshTime;
		}

		public bool IsDefault()
		{
			return isDefault;
		}
	}
}
