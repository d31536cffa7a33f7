/*
 * Declares a class named EnumType that has no members.
 */
using Entitas.CodeGeneration;
using Entitas;

public class EnumType {

}
