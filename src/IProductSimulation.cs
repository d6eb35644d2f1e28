/// <summary>
/// Members to refresh a display, show or hide a simulation, and set a closed state.
/// </summary>
public interface IProductSimulation
{
	void UpdateProductDisplay();
	void ShowProductSimulation(bool doShow);
    void SetStoreState(bool closed);
}
