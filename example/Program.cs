// The start: builds the example scene, runs one frame, then reads commands, one a line, from
// standard input until its end (see README.md):
//   press <Component>.<Method> [args]   calls a public method as a button would
//   wait <seconds>                      runs the frame loop that long
//   show <Component>.<member>[...]      prints a value
// <name>/<Component> picks one of several components by its object's name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main ()
	{
		// The profile is kept beside the working folder, so a second start loads what the first saved.
		PlayerPrefs.FilePath = Path.Combine(Environment.CurrentDirectory, "profile.txt");
		Scene.Build();
		PlayerLoop.Frame();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;

			Console.WriteLine("> " + line);
			try
			{
				Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
			}
		}
	}

	static void Run (string[] words)
	{
		switch (words[0])
		{
			case "wait":
				PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "press":
				Press(words[1], words.Skip(2).ToArray());
				break;
			case "show":
				Show(words[1]);
				break;
			default:
				throw new ArgumentException("unknown command " + words[0] + " (press, wait, show)");
		}
	}

	static void Press (string path, string[] args)
	{
		int dot = path.LastIndexOf('.');
		Component target = Find(path.Substring(0, dot));
		string name = path.Substring(dot + 1);
		if (target is UnibillPack && name == nameof(UnibillPack.CompletePurchase))
			throw new ArgumentException("refused: a pack is credited only when the store answers paid; press UnibillPack.InitiatePurchase (the store stand-in answers not paid, paid only to a test's own call)");
		MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional))
			?? throw new ArgumentException("no method " + path + " taking " + args.Length + " arguments");
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		object result = method.Invoke(target, values);
		if (method.ReturnType != typeof(void))
			Console.WriteLine(Describe(result));
	}

	static void Show (string path)
	{
		string[] parts = path.Split('.');
		// A first word that names no component type names a type whose static member is read.
		Type[] named = Types.Where(t => t.Name == parts[0]).ToArray();
		Type staticType = named.Any(t => typeof(Component).IsAssignableFrom(t)) ? null : named.FirstOrDefault(t => t.GetMember(parts.ElementAtOrDefault(1) ?? "", BindingFlags.Public | BindingFlags.Static).Length > 0);
		object value = staticType == null ? Find(parts[0]) : null;
		foreach (string member in parts.Skip(1))
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
			Type type = value?.GetType() ?? staticType;
			FieldInfo field = type.GetField(member, flags);
			PropertyInfo property = field == null ? type.GetProperty(member, flags) : null;
			// A number picks that item of an array or list.
			bool item = value is IList && int.TryParse(member, out _);
			if (field == null && property == null && !item)
				throw new ArgumentException(type.Name + " has no member " + member);
			value = item ? ((IList)value)[int.Parse(member)] : field != null ? field.GetValue(value) : property.GetValue(value);
			if (value == null)
				break;
		}
		Console.WriteLine(path + " = " + Describe(value));
	}

	// A GameObject shows whether it is active, a Text its text, a list its count.
	static string Describe (object value)
	{
		if (value == null || (value is UnityEngine.Object obj && obj == null))
			return "null";
		if (value is GameObject gameObject)
			return gameObject.activeInHierarchy ? "active" : gameObject.activeSelf ? "active under an inactive parent" : "inactive";
		if (value is Text text)
			return "\"" + text.text + "\"";
		if (value is ICollection list)
			return "count " + list.Count;
		if (value is Component component)
			return component.GetType().Name + " on " + component.gameObject.name;
		return System.Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	static IEnumerable<Type> Types => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes());

	// "<Component>" or "<object name>/<Component>" (the name with its spaces left out); an active one is preferred.
	static Component Find (string path)
	{
		string[] parts = path.Split('/');
		string typeName = parts[parts.Length - 1];
		Type type = Types.FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t))
			?? throw new ArgumentException("no component type " + typeName);
		Component[] found = UnityEngine.Object.FindObjectsOfType(type, true).Cast<Component>()
			.Where(c => parts.Length == 1 || c.gameObject.name.Replace(" ", "") == parts[0]).ToArray();
		return found.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? found.FirstOrDefault()
			?? throw new ArgumentException("no " + path + " in the scene");
	}

	static object Convert (string arg, Type type)
	{
		if (type == typeof(string))
			return arg;
		if (type.IsEnum)
			return Enum.Parse(type, arg);
		if (type == typeof(Vector3))
		{
			float[] xyz = arg.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(xyz[0], xyz[1], xyz[2]);
		}
		if (typeof(Component).IsAssignableFrom(type))
			return Find(arg + "/" + type.Name);
		if (type == typeof(GameObject))
			return Find(arg + "/Transform").gameObject;
		return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}
}
