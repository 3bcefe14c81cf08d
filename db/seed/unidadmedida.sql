-- The units of measure; the product form takes the ninth (pz) as the default and the eighth (serv) for services.
INSERT INTO unidadmedida (clave, descripcion) VALUES
    ('caja', 'Caja'), ('kg', 'Kilogramo'), ('gr', 'Gramo'), ('lt', 'Litro'), ('ml', 'Mililitro'), ('m', 'Metro'),
    ('paq', 'Paquete'), ('serv', 'Servicio'), ('pz', 'Pieza'), ('jgo', 'Juego');
