-- A few SEPOMEX postal codes for the address pickers; load the full catalogue from SEPOMEX into this table.
INSERT INTO sepomex (Estado, Municipio, Ciudad, Colonia, CodigoPostal) VALUES
    ('Ciudad de México', 'Cuauhtémoc', 'Ciudad de México', 'Centro', '06000'),
    ('Ciudad de México', 'Cuauhtémoc', 'Ciudad de México', 'Roma Norte', '06700'),
    ('Ciudad de México', 'Benito Juárez', 'Ciudad de México', 'Del Valle Centro', '03100'),
    ('Jalisco', 'Guadalajara', 'Guadalajara', 'Centro', '44100'),
    ('Jalisco', 'Zapopan', 'Zapopan', 'Zapopan Centro', '45100'),
    ('Nuevo León', 'Monterrey', 'Monterrey', 'Centro', '64000'),
    ('Yucatán', 'Mérida', 'Mérida', 'Centro', '97000'),
    ('Yucatán', 'Mérida', 'Mérida', 'García Ginerés', '97070');
