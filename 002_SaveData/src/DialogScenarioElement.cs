/*
 * Holds one dialog scenario step: an action name and its string-keyed arguments, stored exactly as
 * passed, so arguments may be null.
 */
using System.Collections.Generic;

/**
 * ダイアログのシナリオの単一構造格納用.
 *
 * @param action 処理名.
 * @param arguments 処理に与える引数.
 */
public struct DialogScenarioElement
{
    public string action;
    public Dictionary<string, string> arguments;

    public DialogScenarioElement(string action, Dictionary<string, string> arguments)
    {
        this.action = action;
        this.arguments = arguments;
    }
}
