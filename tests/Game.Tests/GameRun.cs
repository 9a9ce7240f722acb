using System;
using System.Collections;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Starts the game the way the launcher does (Host.Start with the launcher's builders), in a fresh temp data
	// folder with a fixed seed, inside its own AssemblyLoadContext so every run has fresh statics.
	public sealed class GameRun : IDisposable
	{
		private sealed class Context : AssemblyLoadContext
		{
			public Context() : base("game") { }

			protected override Assembly Load(AssemblyName name)
			{
				string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
				// BinaryFormatter too: its type cache would otherwise hand out another run's StoredData.
				bool own = name.Name == "Game" || name.Name == "UnityEngine" || name.Name == "Launcher" || name.Name == "System.Runtime.Serialization.Formatters";
				return own && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
			}
		}

		private readonly Context context = new Context();
		private readonly StringWriter output = new StringWriter();
		private readonly object host;
		private int mark;

		public string DataDir { get; }

		/// <summary>Frames run as fast as they can unless realTime (wall-clock pace, for HTTP answers and DateTime timers).</summary>
		public GameRun(string dataDir = null, int seed = 1, bool realTime = false)
		{
			DataDir = dataDir ?? Directory.CreateTempSubdirectory("game-test").FullName;
			host = Call(Type("Host"), "Start", DataDir, seed, output);
			Set(host, "RealTime", realTime);
		}

		public object Host => host;

		public Type Type(string fullName)
		{
			foreach (var name in new[] { "Game", "UnityEngine", "Launcher" })
			{
				var type = context.LoadFromAssemblyName(new AssemblyName(name)).GetType(fullName);
				if (type != null) return type;
			}
			throw new ArgumentException("no type " + fullName);
		}

		public object Call(object target, string method, params object[] args)
		{
			var type = target as Type ?? target.GetType();
			using (context.EnterContextualReflection())
			{
				try
				{
					return type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)
						.Invoke(target is Type ? null : target, args);
				}
				catch (TargetInvocationException e) { throw e.InnerException; }
			}
		}

		public object Get(object target, string member)
		{
			var type = target as Type ?? target.GetType();
			const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
			object self = target is Type ? null : target;
			var property = type.GetProperty(member, all);
			return property != null ? property.GetValue(self) : type.GetField(member, all).GetValue(self);
		}

		public void Set(object target, string member, object value)
		{
			var type = target as Type ?? target.GetType();
			const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
			object self = target is Type ? null : target;
			var property = type.GetProperty(member, all);
			if (property != null) property.SetValue(self, value); else type.GetField(member, all).SetValue(self, value);
		}

		/// <summary>
		/// Makes the user pay: the billing stand-in's hook answers each purchase with a paid result built here, whose
		/// purchase also goes into the store's inventory as owned.
		/// </summary>
		public GameRun Pay()
		{
			object billing = Get(Type("AndroidInAppPurchaseManager"), "Instance");
			Type result = Type("BillingResult"), template = Type("GooglePurchaseTemplate");
			Func<string, object> paid = sku =>
			{
				object purchase = Activator.CreateInstance(template);
				Set(purchase, "SKU", sku);
				Set(purchase, "Token", Guid.NewGuid().ToString("N"));
				Set(purchase, "Signature", "signature of " + sku);
				((IList)Get(Get(billing, "Inventory"), "Purchases")).Add(purchase);
				return Activator.CreateInstance(result, 0, "Purchase successful.", purchase);
			};
			var parameter = Expression.Parameter(typeof(string));
			Set(billing, "PaymentResponder", Expression.Lambda(typeof(Func<,>).MakeGenericType(typeof(string), result),
				Expression.Convert(Expression.Invoke(Expression.Constant(paid), parameter), result), parameter).Compile());
			return this;
		}

		/// <summary>Runs launcher commands; returns what the game printed meanwhile.</summary>
		public string Do(params string[] commands)
		{
			foreach (var command in commands) Call(host, "Command", command);
			string all = output.ToString();
			string since = all.Substring(mark);
			mark = all.Length;
			return since;
		}

		public string Output => output.ToString();

		/// <summary>Runs frames until the game has printed text (since the last Do), at most maxSeconds of game time.</summary>
		public string WaitFor(string text, float maxSeconds = 30)
		{
			string seen = "";
			for (float t = 0; t < maxSeconds && !seen.Contains(text); t += 0.1f)
				seen += Do("wait 0.1");
			Assert.Contains(text, seen);
			return seen;
		}

		public void Dispose()
		{
			try { Do("quit"); } catch (Exception) { }
		}
	}
}
