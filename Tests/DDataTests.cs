using ETModel;
using Xunit;

namespace Tests
{
	public class DDataTests
	{
		[Fact]
		public void ModifiersApplyInOrderAndFollowTheirInputs()
		{
			var initial = PropertyValue.Create(10, false);
			var value = Modifiable.Create(initial, true, false);
			var changes = 0;
			value.PropertyChanged += (s, e) => changes++;

			var plus = Modifier.Plus(5);
			value.Modifiers.Add(plus);
			value.Modifiers.Add(Modifier.Times(2));
			Assert.Equal(30, value.Value.int_value);

			initial.Value = 20;
			Assert.Equal(50, value.Value.int_value);

			((ContextModifier<IReadOnlyValue>)plus).Enabled = false;
			Assert.Equal(40, value.Value.int_value);

			value.Modifiers.Remove(plus);
			Assert.Equal(40, value.Value.int_value);
			Assert.Equal(5, changes);
		}
	}
}
