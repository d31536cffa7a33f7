/*
 * Copied from the tank onto every shell it fires; a xuliFire tank holding it spends no round.
 */
using Entitas;
using UnityEngine;
[GameAttribute]
public class xuliFireShellComponent : IComponent {
	public int count;
	public int nowValue;
}
