using System;
using System.Linq.Expressions;

/// <summary>
/// Field.GetName(() => result.room_id) 처럼 할 경우 
/// string val = "room_id"; 형식으로 접근이 가능합니다. 
/// 장점 : 매직스트링선언지양 / 리팩토링 툴에 유연합니다.
/// 단점 : 복잡도가 약간 올라갑니다.
/// </summary>

public class Field {
	// 필드이름찾아서 리턴
	public static string GetName(Expression<Func<object>> expr)
	{
		Expression bodyExpr = expr.Body;
		// Value-type members are wrapped in a Convert to object, so the unary node is unwrapped
		// before the member is read.
		UnaryExpression unary = bodyExpr as UnaryExpression;
		if(unary != null) bodyExpr = unary.Operand;
		// Anything other than a plain member access, such as a method call, throws
		// InvalidCastException.
		MemberExpression body=(MemberExpression)bodyExpr;
		return body.Member.Name;
	}
}
