/*
 * Reads one text command per call and carries it out on the loaded scene: "frames N" runs N engine
 * frames, and any other line names a target and a member. Call first looks for a scene object of
 * that name, whose targets are the object itself and then its components, kept to one component
 * type when the member is written as "Type.member". When no object has that name, Call looks for a
 * type of that name in the assembly that holds GameObject, and uses the object in its public
 * static Instance field when there is one. The first method whose parameters use up exactly the
 * remaining words is invoked, and Convert turns those words into arguments; when no method fits, a
 * field or property of that name is read or written. Exceptions are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The commands that a user's taps would give: "frames N", or "name member [words]", where name is
/// an object of the loaded scene or a stand-in type, and member may be "Component.member".
/// </summary>
public static class Commands
{
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    public static void Run(string line)
    {
        // RemoveEmptyEntries keeps repeated spaces from making empty words, so a blank line gives
        // zero words and returns below.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words.Length == 0) return;
            if (words[0] == "frames")
                for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame();
            else Call(words[0], words[1], new Queue<string>(words.Skip(2)));
        }
        catch (Exception e)
        {
            // Method.Invoke wraps what the called code throws in TargetInvocationException;
            // unwrapping it logs the real exception. A missing second word logs
            // IndexOutOfRangeException.
            Engine.Log(e is TargetInvocationException ? e.InnerException : e);
        }
    }

    static void Call(string name, string member, Queue<string> words)
    {
        var gameObject = Find(name);
        IEnumerable<object> targets;
        if (gameObject != null)
        {
            var parts = member.Split('.');
            member = parts.Last();
            // With "Transform.position", parts is ["Transform", "position"], so only components
            // whose type name is Transform are kept. A plain member name keeps every target in
            // order, and the GameObject comes first.
            targets = new object[] { gameObject }.Concat(gameObject.GetComponents<Component>())
                .Where(t => parts.Length == 1 || t.GetType().Name == parts[0]);
        }
        else
        {
            var type = typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == name)
                ?? throw new ArgumentException("no object or stand-in type named " + name);
            // Without a non-null Instance, the Type itself is the target and instance stays null,
            // so only static members can work on it.
            targets = new[] { type.GetField("Instance")?.GetValue(null) ?? type };
        }
        foreach (var target in targets)
        {
            var type = target as Type ?? target.GetType();
            var instance = target is Type ? null : target;
            foreach (var method in type.GetMethods().Where(m => m.Name == member))
            {
                // Each overload converts from its own copy of the words, so a failed conversion
                // leaves the words whole for the next overload.
                var values = new Queue<string>(words);
                object[] arguments;
                try { arguments = method.GetParameters().Select(p => Convert(p.ParameterType, values)).ToArray(); }
                catch (Exception) { continue; }
                // Words left over mean the overload takes too few parameters; the next one is
                // tried.
                if (values.Count > 0) continue;
                var result = method.Invoke(instance, arguments);
                if (method.ReturnType != typeof(void)) Console.WriteLine(result ?? "null");
                // The first overload that fits ends the command, and later targets are not tried.
                return;
            }
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            var field = type.GetField(member, all);
            var property = type.GetProperty(member, all);
            if (field == null && property == null) continue;
            // With no words the member is read and printed; otherwise it is written. A field of
            // that name wins over a property.
            if (words.Count == 0) Console.WriteLine((field != null ? field.GetValue(instance) : property.GetValue(instance)) ?? "null");
            else if (field != null) field.SetValue(instance, Convert(field.FieldType, words));
            else property.SetValue(instance, Convert(property.PropertyType, words));
            return;
        }
        // Reached only when no target has a fitting method or a field or property of that name.
        Console.WriteLine("no member " + member + " of " + name + " takes those words");
    }

    /// <summary>Takes the words one argument needs: text takes the rest, a Vector3 three numbers, a component an object's name.</summary>
    static object Convert(Type type, Queue<string> words)
    {
        // The invariant culture accepts "1.5" but not "1,5", which throws, so Call skips that
        // overload.
        float Number() => float.Parse(words.Dequeue(), CultureInfo.InvariantCulture);
        if (type == typeof(Vector3)) return new Vector3(Number(), Number(), Number());
        if (type == typeof(string))
        {
            // Text takes every remaining word, joined by single spaces, so it only fits a method's
            // last parameter.
            var text = string.Join(" ", words);
            words.Clear();
            return text;
        }
        var word = words.Dequeue();
        if (type.IsEnum) return Enum.Parse(type, word);
        // The word names a scene object, and the first component assignable to the type is used;
        // an unknown object or a missing component throws, so the overload is skipped.
        if (typeof(Component).IsAssignableFrom(type)) return Find(word)?.GetComponent(type) ?? throw new ArgumentException(word);
        // "2" becomes 2 for a float parameter; "fast" throws FormatException, and Call moves on to
        // the next overload.
        return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }
}
