namespace CaltaDex.System
{
    using global::System;
    using global::System.Reflection;
    using global::System.Text.RegularExpressions;

    /// <summary>
    /// The game's own script functions, which are the public methods of FunctionHandling. A line
    /// "\Name(args)" whose name is one of them is a game order and runs that method; a condition
    /// "if Name(args) == n {" whose name is one of its int methods compares that method's result
    /// (a game method). Arguments are literals, converted to the parameter types.
    /// </summary>
    public class ScriptGameOrder
    {
        private static ScriptGameOrder instance;

        private readonly FunctionHandling functionHandling = new FunctionHandling();

        /// <summary>
        /// "Name(" anywhere in a line: the name and the argument text up to the next ')'.
        /// </summary>
        private static readonly Regex CallPattern = new Regex(@"([A-Za-z_][A-Za-z0-9_]*)\(([^()]*)\)");

        public static ScriptGameOrder Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ScriptGameOrder();
                }
                return instance;
            }
        }

        /// <summary>
        /// Set when the last game order asks the parser to jump to JumpLabelName in JumpScriptName.
        /// </summary>
        public bool JumpLabelFlag { get; set; }

        public string JumpLabelName { get; set; } = string.Empty;

        public string JumpScriptName { get; set; } = string.Empty;

        /// <summary>
        /// Set when the last game order changed the scene; the parser then ends the batch and clears
        /// it.
        /// </summary>
        public bool SceneChangeFlag { get; set; }

        /// <summary>
        /// Whether a command name ("\Name", as the parser splits it) is a game order.
        /// </summary>
        public bool CheckGameOrder(string orderName)
        {
            return this.GetGameFunction(orderName.Replace("\\", string.Empty)) != null;
        }

        /// <summary>
        /// Runs the game order written on the line. None of the game's functions jumps or changes
        /// the scene, so the jump request is cleared.
        /// </summary>
        public void ScriptSetGameList(string scriptLine)
        {
            this.JumpLabelFlag = false;
            this.JumpLabelName = string.Empty;
            this.JumpScriptName = string.Empty;

            Match call = CallPattern.Match(scriptLine);
            MethodInfo method = this.GetGameFunction(call.Groups[1].Value);
            method.Invoke(this.functionHandling, this.GetArguments(method, call.Groups[2].Value));
        }

        /// <summary>
        /// Whether the line calls a game method, that is a game function that returns an int.
        /// </summary>
        public bool CheckGameMethod(string scriptLine)
        {
            return this.FindGameMethodCall(scriptLine) != null;
        }

        /// <summary>
        /// Runs the game method called on the line and returns its result.
        /// </summary>
        public int ScriptGetMethodList(string scriptLine)
        {
            Match call = this.FindGameMethodCall(scriptLine);
            MethodInfo method = this.GetGameFunction(call.Groups[1].Value);
            return (int)method.Invoke(this.functionHandling, this.GetArguments(method, call.Groups[2].Value));
        }

        /// <summary>
        /// The first call on the line whose name is a game method, or null.
        /// </summary>
        private Match FindGameMethodCall(string scriptLine)
        {
            foreach (Match call in CallPattern.Matches(scriptLine))
            {
                MethodInfo method = this.GetGameFunction(call.Groups[1].Value);
                if (method != null && method.ReturnType == typeof(int))
                {
                    return call;
                }
            }
            return null;
        }

        /// <summary>
        /// FunctionHandling's own public method of that name, or null.
        /// </summary>
        private MethodInfo GetGameFunction(string name)
        {
            return typeof(FunctionHandling).GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        }

        /// <summary>
        /// Splits "a, b" at the commas and converts each literal to its parameter's type, with quotes
        /// removed.
        /// </summary>
        private object[] GetArguments(MethodInfo method, string argumentText)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = new object[parameters.Length];
            string[] texts = argumentText.Split(',');
            for (int i = 0; i < parameters.Length; i++)
            {
                string text = TextConversion.DoubleQuotationRemove(texts[i]).Trim();
                arguments[i] = Convert.ChangeType(text, parameters[i].ParameterType);
            }
            return arguments;
        }
    }
}
