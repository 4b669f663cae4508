/// <summary>
/// The three button kinds BotonesResultado tells apart through tipoBoton.
/// </summary>
public enum Boton { menu, repetir, siguiente }
