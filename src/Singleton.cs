/*
 * Gives each subclass T a single instance, built by the nested class's static constructor the
 * first time Instance is read.
 */
using System;

/// <summary>
/// 作用:某些类，为了防止它被创建出两个以上的实例。这个时候就可以把这个类改成单实例模式。
/// 功能:继承该类的子类将具有单实例的功能，并且不用编写保证只有一个静态实例的单实例代码。
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> where T : new()
{
    protected Singleton()
    {
        // During that first construction the field is still null, so only later direct
        // constructions throw.
        if (SingletonCreator.instance != null)
            throw new Exception("You have tried to create a new singleton class where you should have instanced it. Replace your \"new class()\" with \"class.Instance\"");
    }

    public static T Instance
    {
        get
        {
            return SingletonCreator.instance;
        }
    }

	class SingletonCreator{

		internal static readonly T instance;

		static SingletonCreator(){
			instance = new T ();
		}
	}

}
