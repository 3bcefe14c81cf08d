INSERT INTO modulo (id, nombre, dashboard) VALUES
 (1, 'Alta de productos', 'Cedis'), (2, 'Órdenes de compra', 'Cedis'), (3, 'Cambio de precio', 'Cedis'),
 (4, 'Líneas de producto', 'Cedis'), (5, 'Contabilidad', 'Cedis'), (6, 'Proveedores y clientes', 'Cedis'),
 (7, 'Boletines', 'Cedis'), (8, 'Multialmacén', 'Cedis'), (9, 'Traspasos', 'Cedis'), (10, 'Compras', 'Cedis'),
 (11, 'Ventas', 'Cedis'), (12, 'Repartición de mercancía', 'Cedis'), (13, 'Reporte de compras SAE', 'Cedis'),
 (14, 'RVU consolidado', 'Cedis'), (15, 'Catálogo de mayoristas', 'Cedis'), (16, 'Configuración', 'Cedis'),
 (20, 'Compras SAE', 'Sucursal'), (21, 'Exportar inventario SAE', 'Sucursal'), (22, 'RVU', 'Sucursal'),
 (23, 'Arsis', 'Sucursal'), (24, 'Existencias y costos', 'Sucursal'), (25, 'Ventas', 'Sucursal'),
 (26, 'Compras', 'Sucursal'), (27, 'Traspasos', 'Sucursal'), (28, 'Boletines', 'Sucursal'),
 (29, 'Compras por departamento', 'Sucursal'), (30, 'Multialmacén', 'Sucursal'), (31, 'Réplica Arsis', 'Sucursal'),
 (40, 'Multialmacén', 'Consolidado'), (41, 'Configuración', 'Consolidado'), (42, 'Usuarios', 'Consolidado');
