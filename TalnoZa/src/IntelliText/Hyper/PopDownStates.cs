/*
 * Defines five named states, None through Error, in one enum.
 */
namespace TalnoZa.IntelliText.Hyper
{
	public enum PopDownStates{None, WaitForTyping,WaitForSearch,ShowResults,Error}; 
}
